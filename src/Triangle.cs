/*
 * Models a 2D triangle over three Coordinate vertices and derives every measure from them. Sides
 * are named after the opposite vertex, angles come from the law of cosines, and area and
 * orientation come from the signed shoelace formula. contains builds on orientation, while the
 * incircle and circumcircle turn trilinear coordinates into a point through toCartesian. Side
 * lengths are recomputed on every call rather than stored.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Obmetra
{
    public class Triangle
    {
        //vertices of triangle
        Coordinate a;
        Coordinate b;
        Coordinate c;

        //constructors
        public Triangle(Coordinate newA, Coordinate newB, Coordinate newC)
        {
            a = newA;
            b = newB;
            c = newC;
        }
        //returns vertix
        public Coordinate getVertexA() { return a; }

        public Coordinate getVertexB() { return b; }

        public Coordinate getVertexC() { return c; }

        //gets the length of the side
        public float getSideA()
        {
            // Side A joins b and c, the side opposite vertex a; sides B and C follow the same
            // rule.
            return b.distanceTo(c);
        }

        public float getSideB()
        {
            return a.distanceTo(c);
        }

        public float getSideC()
        {
            return a.distanceTo(b);
        }

        //gets the angles of the corners
        public float getAngleA()
        {
            float a = getSideA();
            float bb = getSideB();
            float c = getSideC();

            // Law of cosines, in radians. For a=(0,0), b=(4,0), c=(0,3) the sides are A=5, B=3,
            // C=4, so (9 + 16 - 25) / 24 = 0 and the angle at a is pi/2. A zero-length adjacent
            // side divides by zero and gives NaN.
            float angle = (float)Math.Acos((bb * bb + c * c - a * a) / (2 * bb * c));

            return angle;
        }

        public float getAngleB()
        {
            float a = getSideA();
            float bb = getSideB();
            float c = getSideC();

            float angle = (float)Math.Acos((a * a + c * c - bb * bb) / (2 * a * c));

            return angle;
        }

        public float getAngleC()
        {
            float a = getSideA();
            float bb = getSideB();
            float c = getSideC();

            float angle = (float)Math.Acos((a * a + bb * bb - c * c) / (2 * a * bb));

            return angle;
        }

        //returns whether a triangle is valid
        public bool isValid()
        {
            float a = getSideA();
            float b = getSideB();
            float c = getSideC();

            // The strict comparisons accept degenerate triangles whose longest side equals the sum
            // of the other two, such as three collinear points.
            if (a > b + c) return false;
            if (b > a + c) return false;
            if (c > a + b) return false;

            return true;
        }

        public bool isScalene()
        {
            float a = getSideA();
            float b = getSideB();
            float c = getSideC();

            // Uses exact float equality, so sides that differ only by rounding count as different.
            // An equilateral triangle is not scalene, and it counts as isosceles below.
            if (a == (b)) return false;
            if (a == (c)) return false;
            if (b == (c)) return false;

            return true;
        }

        public bool isIsosceles()
        {
            float a = getSideA();
            float b = getSideB();
            float c = getSideC();

            if (a == (b)) return true;
            if (a == (c)) return true;
            if (b == (c)) return true;

            return false;
        }

        public bool isEquilateral()
        {
            float a = getSideA();
            float b = getSideB();
            float c = getSideC();

            if (a != (b)) return false;
            if (a != (c)) return false;
            if (b != (c)) return false;

            return true;
        }
        //return perimeter
        public float getPerimeter()
        {
            float a = getSideA();
            float b = getSideB();
            float c = getSideC();

            return a + b + c;
        }
        //signed area uses orientation
        private float getSignedArea()
        {
            // Shoelace formula, positive when a, b, c run counterclockwise with Y pointing up;
            // e.g. (0,0), (4,0), (0,3) gives 0.5 * (4 * 3) = 6.
            float area = 0.5f * (a.getX() * (b.getY() - c.getY()) +
                                 b.getX() * (c.getY() - a.getY()) +
                                 c.getX() * (a.getY() - b.getY()));
            return area;
        }

        public float getArea()
        {
            return Math.Abs(getSignedArea());
        }
        //mathermatical orientation    
        //1 = counterclockwise
        //-1 = clockwise
        //0 is a line
        public int getOrientation()
        {

            float sA = getSignedArea();

            if (sA > 0) return 1;
            if (sA < 0) return -1;
            return 0;
        }

        public string toString()
        {
            // Named toString in lower case, so it does not override object.ToString, and string
            // concatenation of a Triangle will not use it; each vertex is formatted by
            // Coordinate's own ToString.
            return "[" + a + ",\n " + b + ",\n " + c + "]";
        }

        public bool equals(object o)
        {
            // A non-Triangle argument throws InvalidCastException, and null throws at the first
            // getter call. Vertices are matched position by position, so the same points in
            // another order compare unequal.
            Triangle t = (Triangle)o;
            if (t.getVertexA() != a) return false;
            if (t.getVertexB() != b) return false;
            if (t.getVertexC() != c) return false;

            return true;
        }

        //checks if the point is in the trinagle
        public bool contains(Coordinate p)
        {
            // Each sub-triangle pairs one edge with p, and p is inside when it lies on the same
            // side of all three edges, which works for either winding of a, b, c. A point on an
            // edge or at a vertex yields a zero orientation and so counts as outside, unless all
            // three orientations are zero.
            Triangle tri1 = new Triangle(b, c, p);
            Triangle tri2 = new Triangle(a, b, p);
            Triangle tri3 = new Triangle(c, a, p);

            int ore1 = tri1.getOrientation();
            int ore2 = tri2.getOrientation();
            int ore3 = tri3.getOrientation();
            //all have to be the same orientation since they are all clockwise.
            if (ore1 != ore2) return false;
            if (ore1 != ore3) return false;
            if (ore3 != ore2) return false;

            return true;
        }
        //trilinear weights to a point in the vertices' frame, through barycentric coordinates
        public Coordinate toCartesian(float alpha, float beta, float gamma)
        {
            // Collinear vertices give zero area, and the divisions by 2 * A then make the
            // coordinates NaN.
            float A = getArea();
            float aLength = getSideA();
            float bLength = getSideB();
            float cLength = getSideC();

            // t scales the weights to trilinear distances; a side's length times the distance to
            // it is the barycentric weight of the opposite vertex, and those weights sum to 2*area.
            float t = (2 * A) / ((alpha * aLength) + (beta * bLength) + (gamma * cLength));

            // Each vertex is weighted by its trilinear value times its opposite side. E.g.
            // incircle weights (1,1,1) on (0,0), (4,0), (0,3) give t = 12 / 12 = 1, x = (3 * 4) /
            // 12 = 1 and y = (4 * 3) / 12 = 1.
            float x = (t * alpha * aLength * a.getX() + t * beta * bLength * b.getX() + t * gamma * cLength * c.getX()) / (2 * A);
            float y = (t * alpha * aLength * a.getY() + t * beta * bLength * b.getY() + t * gamma * cLength * c.getY()) / (2 * A);
            return new Coordinate(x, y);
        }
        //return the circumcircle which encloses the triangle's bounds
        public Circle getCircumcircle()
        {
            // The cosines of the angles are the trilinear coordinates of the circumcenter; for the
            // 3-4-5 example they are 0, 0.8 and 0.6, which gives center (2, 1.5), the midpoint of
            // the hypotenuse.
            float a = (float)Math.Cos(getAngleA());
            float b = (float)Math.Cos(getAngleB());
            float c = (float)Math.Cos(getAngleC());

            Coordinate center = toCartesian(a, b, c);

            float sA = getSideA();
            float sB = getSideB();
            float sC = getSideC();

            float s = 0.5f * (sA + sB + sC);

            // The radius is abc / (4 * area), with the area from Heron's formula because sA + sB -
            // s equals s - sC; the example gives 60 / (4 * sqrt(6 * 1 * 3 * 2)) = 60 / 24 = 2.5.
            float radius = (sA * sB * sC) / (float)(4 * Math.Sqrt(s * (sA + sB - s) * (sA + sC - s) * (sB + sC - s)));

            return new Circle(center, radius);
        }

        //return s circle that is entirely within the triangle
        public Circle getIncircle()
        {

            // Equal trilinear weights mark the point equally far from all three sides, which is
            // the incenter.
            Coordinate center = toCartesian(1, 1, 1);

            float s = getSideA();
            float s2 = getSideB();
            float s3 = getSideC();

            float semi = 0.5f * (s + s2 + s3);

            // The inradius is area over semiperimeter; the 3-4-5 example gives 6 / 6 = 1.
            float radius = getArea() / semi;

            return new Circle(center, radius);
        }

    }
}
