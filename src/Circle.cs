namespace Obmetra
{
    /// <summary>
    /// A circle in 2D, as Triangle's circumcircle and incircle give it.
    /// </summary>
    public class Circle
    {
        public Coordinate center;
        public float radius;

        public Circle(Coordinate newCenter, float newRadius)
        {
            center = newCenter;
            radius = newRadius;
        }
    }
}
