/*
 * Represents a line y = m·x + y_intercept in the XY plane, built from a slope and one point.
 * IntersectsAt solves two such lines for their crossing. If the slopes are equal its divisor is
 * zero and x comes out infinite or NaN, which is why Intersects exists to compare slopes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

public class Slope
{
    // y = mx + y_intercept
    public float m;
    public float y_intercept;
    public Vector3 p1;
    public Vector3 p2;

    public Slope(float m_, Vector3 p1_, Vector3 p2_)
    {
        m = m_;
        // The intercept is found from the first point, b = y − m·x. For example, m = 2 through (1,
        // 5) gives b = 3.
        y_intercept = p1_.Y - (m * p1_.X);
        p1 = p1_;
        p2 = p2_;
    }

    public Vector3 IntersectsAt(Slope s)
    {
        // Bascially finding the x and y of the intersection
        float xnum = y_intercept - s.y_intercept;
        float ynum = s.m - m;
        float x = xnum / ynum;
        return new Vector3(x, x * m + y_intercept, 0);
    }

    public bool Intersects(Slope s)
    {
        // If the slopes are not the same the lines intersect
        if (m != s.m)
            return true;
        return false;
    }
}
