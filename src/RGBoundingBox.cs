/*
 * Keeps four labelled corners of a box in the XY plane and tests boxes against each other for
 * overlap. A, B, C and D are the working corners, and they are relabelled by position after a
 * rotation. OA to OD receive the same translations and rotations but keep their original order,
 * and points mirrors the corners after each change. CreateFromPoints and CreateMerged reduce any
 * set of points to an axis-aligned box built from the extreme X and Y values; they write those
 * extremes into this instance's fields and points and return a new box. Intersects checks whether
 * a corner of another box lies inside this one through triangle angle comparisons, while
 * LineIntersection checks whether any edges cross.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using System;

/*  x1      x2
    A───────B  y1
    │       │
    C───────D  y2
 */
namespace Obmetra
{
    /// <summary>
    /// The corners are plain public fields, so a caller can change them directly without points
    /// being rebuilt.
    /// </summary>
    public class RGBoundingBox
    {
        public Vector3 A, B, C, D,position;
        /// <summary>
        /// These corners move exactly like A to D in translate and rotateOZ but are not re-sorted,
        /// so OA stays the corner that started as A.
        /// </summary>
        public Vector3 OA, OB, OC, OD;
        /// <summary>
        /// Holds the four corners in A, B, C, D order; translate and rotateZ rebuild it from the
        /// working corners, and CreateFromPoints rebuilds it from the computed extremes.
        /// </summary>
        public List<Vector3> points = new List<Vector3>();

        /// <summary>
        /// Extremes from the last CreateFromPoints call: y1 is the largest Y and y2 the smallest,
        /// matching the top and bottom rows of the diagram.
        /// </summary>
        float y1, y2;
        /// <summary>
        /// x1 is the smallest X and x2 the largest, so x1 is the left column of the diagram.
        /// </summary>
        float x1, x2;

        /// <summary>
        /// Set by rotateZ; nothing in this class clears it.
        /// </summary>
        public bool rotated = false;

        /// <summary>
        /// Leaves every corner at the default zero vector and points empty.
        /// </summary>
        public RGBoundingBox()
        {
            


        }

        /// <summary>
        /// Copies the corners into the O corners as well; Vector3 is a struct, so a later change to
        /// A does not move OA.
        /// </summary>
        public RGBoundingBox(Vector3 topLeft_, Vector3 topRight_, Vector3 bottomLeft_, Vector3 bottomRight_)
        {

            A = topLeft_;
            B = topRight_;
            C = bottomLeft_;
            D = bottomRight_;

            OA = A;
            OB = B;
            OC = C;
            OD = D;

        }

        /// <summary>
        /// Builds the axis-aligned box that encloses v_ in XY, with Z forced to 0. Example: (1,5),
        /// (4,2) and (3,7) sort by Y to 7, 5, 2, so y1 = 7 and y2 = 2; by X they sort to 4, 3, 1,
        /// so x2 = 4 and x1 = 1, giving A (1,7), B (4,7), C (1,2), D (4,2). An empty array makes
        /// p[0] throw.
        /// </summary>
        public RGBoundingBox CreateFromPoints(Vector3[] v_)
        {

            // Works on a copy, so the order of the caller's array is left alone.
            List<Vector3> p = new List<Vector3>();

            foreach (Vector3 n in v_)
            {
                p.Add(n);
            }

            for (int i = 0; i < p.Count; i++)
            {

                Vector3 n = p[i];

                for (int j = 0; j < i; j++)
                {

                    Vector3 n1 = p[j];

                    if (!n.Equals(n1))
                    {

                        // Moves a point ahead of the first earlier point with a smaller Y, so the
                        // list ends sorted from the largest Y to the smallest: y1 takes p[0].Y and
                        // y2 the last Y.
                        if (n.Y > n1.Y)
                        {

                            // Removing at i and inserting at the smaller j shifts the entries from
                            // j to i-1 one place later; the break then moves on to the next i.
                            p.RemoveAt(i);
                            p.Insert(j, n);
                            break;

                        }

                    }

                }

            }

            y1 = p[0].Y;
            y2 = p[p.Count - 1].Y;

            // The same pass on X: the list ends in descending X, so the first entry holds the
            // largest X and the last the smallest.
            for (int i = 0; i < p.Count; i++)
            {

                Vector3 n = p[i];

                for (int j = 0; j < i; j++)
                {

                    Vector3 n1 = p[j];

                    if (!n.Equals(n1))
                    {

                        if (n.X > n1.X)
                        {

                            p.RemoveAt(i);
                            p.Insert(j, n);
                            break;

                        }

                    }

                }

            }

            // Reversed against the Y step: x2 takes the largest X and x1 the smallest, which puts
            // A and C on the left edge.
            x2 = p[0].X;
            x1 = p[p.Count - 1].X;

            // Overwrites this instance's points even though the result is a new box; this
            // instance's own A to D stay as they were.
            if(this.points.Count != 0) points.Clear();

            points.Add(new Vector3(x1, y1, 0));

            points.Add(new Vector3(x2, y1, 0));

            points.Add(new Vector3(x1, y2, 0));

            points.Add(new Vector3(x2, y2, 0));

            return new RGBoundingBox(new Vector3(x1, y1, 0), new Vector3(x2, y1, 0),
                                     new Vector3(x1, y2, 0), new Vector3(x2, y2, 0));

        }

        /// <summary>
        /// Same as the array overload, but it sorts the caller's list in place instead of a copy.
        /// </summary>
        public RGBoundingBox CreateFromPoints(List<Vector3> v_)
        {

            // p is the caller's list itself, so after both passes that list is left in descending
            // X order.
            List<Vector3> p = v_;

            for (int i = 0; i < p.Count; i++)
            {

                Vector3 n = p[i];

                for (int j = 0; j < i; j++)
                {

                    Vector3 n1 = p[j];

                    if (!n.Equals(n1))
                    {

                        if (n.Y > n1.Y)
                        {

                            p.RemoveAt(i);
                            p.Insert(j, n);
                            break;

                        }

                    }

                }

            }

            // An empty list throws here on p[0].
            y1 = p[0].Y;
            y2 = p[p.Count - 1].Y;

            for (int i = 0; i < p.Count; i++)
            {

                Vector3 n = p[i];

                for (int j = 0; j < i; j++)
                {

                    Vector3 n1 = p[j];

                    if (!n.Equals(n1))
                    {

                        if (n.X > n1.X)
                        {

                            p.RemoveAt(i);
                            p.Insert(j, n);
                            break;

                        }

                    }

                }

            }

            x2 = p[0].X;
            x1 = p[p.Count - 1].X;

            if (this.points.Count != 0) points.Clear();

            points.Add(new Vector3(x1, y1, 0));

            points.Add(new Vector3(x2, y1, 0));

            points.Add(new Vector3(x1, y2, 0));

            points.Add(new Vector3(x2, y2, 0));

            return new RGBoundingBox(new Vector3(x1, y1, 0), new Vector3(x2, y1, 0),
                                     new Vector3(x1, y2, 0), new Vector3(x2, y2, 0));

        }

        /// <summary>
        /// Returns a new array on each call in A, B, C, D order, so writing into it does not move
        /// the box.
        /// </summary>
        public Vector3[] GetCorners()
        {

            Vector3[] v = new Vector3[4];

            v[0] = A;
            v[1] = B;
            v[2] = C;
            v[3] = D;

            return v;

        }

        /// <summary>
        /// rotateOZ reads the O corners through this, in OA, OB, OC, OD order.
        /// </summary>
        public Vector3[] GetOCorners()
        {

            Vector3[] v = new Vector3[4];

            v[0] = OA;
            v[1] = OB;
            v[2] = OC;
            v[3] = OD;

            return v;

        }

        /// <summary>
        /// Shifts both corner sets by the same offset so they stay in step, then rebuilds points
        /// from A to D.
        /// </summary>
        public void translate(float x, float y, float z)
        {

            A.X += x;
            B.X += x;
            C.X += x;
            D.X += x;
            A.Y += y;
            B.Y += y;
            C.Y += y;
            D.Y += y;
            A.Z += z;
            B.Z += z;
            C.Z += z;
            D.Z += z;

            OA.X += x;
            OB.X += x;
            OC.X += x;
            OD.X += x;
            OA.Y += y;
            OB.Y += y;
            OC.Y += y;
            OD.Y += y;
            OA.Z += z;
            OB.Z += z;
            OC.Z += z;
            OD.Z += z;

            if (points.Count != 0) points.Clear();

            points.Add(A);
            points.Add(B);
            points.Add(C);
            points.Add(D);

        }

        /// <summary>
        /// Rotates the working corners z degrees about position in the XY plane. With position at
        /// the origin, a corner at (2,0) turned 90 degrees lands at (0,2). Afterwards the corners
        /// are relabelled by where they lie, and then the O corners get the same rotation without
        /// relabelling.
        /// </summary>
        public void rotateZ(float z, Vector3 position)
        {
            this.rotated = true;

            List<Vector3> v = new List<Vector3>();

            foreach (Vector3 f in GetCorners())
            {
                // Z is carried through unchanged; only X and Y are taken relative to the pivot.
                Vector3 relative = new Vector3(f.X - position.X, f.Y - position.Y, f.Z);

                float x = (float)(relative.X * Math.Cos(MathHelper.ToRadians(z)) - relative.Y * Math.Sin(MathHelper.ToRadians(z)));

                float y = (float)(relative.X * Math.Sin(MathHelper.ToRadians(z)) + relative.Y * Math.Cos(MathHelper.ToRadians(z)));

                v.Add(new Vector3(x + position.X, y + position.Y, f.Z));
            }

            // Reorders the rotated corners by Y comparisons before they are reassigned to A to D;
            // here j scans the whole list, not just the entries before i.
            for (int i = 0; i < v.Count; i++)
            {

                Vector3 n = v[i];

                for (int j = 0; j < v.Count; j++)
                {

                    Vector3 n1 = v[j];

                    if (!n.Equals(n1))
                    {

                        if (n.Y > n1.Y)
                        {

                            v.RemoveAt(i);
                            v.Insert(j, n);
                            break;

                        }

                    }

                }

            }

            // Within the first pair and the second pair, the point with the smaller X is moved
            // first, so A ends left of B and C left of D.
            if (v[0].X > v[1].X)
            {

                Vector3 x = v[1];
                v.RemoveAt(1);
                v.Insert(0, x);

            }

            if (v[2].X > v[3].X)
            {

                Vector3 x = v[3];
                v.RemoveAt(3);
                v.Insert(2, x);

            }

            A = v[0];
            B = v[1];
            C = v[2];
            D = v[3];

            if (this.points.Count != 0) points.Clear();

            points.Add(A);
            points.Add(B);
            points.Add(C);
            points.Add(D);

            // Uses the same angle and pivot so that OA to OD turn together with the box.
            rotateOZ(z, position);

        }

        /// <summary>
        /// Applies the rotation from rotateZ to OA to OD and writes them back in their existing
        /// order, so each O corner keeps its identity. Called on its own, it moves only the O
        /// corners.
        /// </summary>
        public void rotateOZ(float z, Vector3 position)
        {
            List<Vector3> v = new List<Vector3>();

            foreach (Vector3 f in GetOCorners())
            {
                Vector3 relative = new Vector3(f.X - position.X, f.Y - position.Y, f.Z);

                float x = (float)(relative.X * Math.Cos(MathHelper.ToRadians(z)) - relative.Y * Math.Sin(MathHelper.ToRadians(z)));

                float y = (float)(relative.X * Math.Sin(MathHelper.ToRadians(z)) + relative.Y * Math.Cos(MathHelper.ToRadians(z)));

                v.Add(new Vector3(x + position.X, y + position.Y, f.Z));
            }

            OA = v[0];
            OB = v[1];
            OC = v[2];
            OD = v[3];

        }

        /// <summary>
        /// Encloses both boxes' working corners in one axis-aligned box via the list overload. The
        /// sort only touches the local list, but this instance's points and extreme fields are
        /// still rewritten.
        /// </summary>
        public RGBoundingBox CreateMerged(RGBoundingBox one, RGBoundingBox two)
        {

            List<Vector3> points = new List<Vector3>();

            points.Add(one.A);
            points.Add(one.B);
            points.Add(one.C);
            points.Add(one.D);

            points.Add(two.A);
            points.Add(two.B);
            points.Add(two.C);
            points.Add(two.D);

            return CreateFromPoints(points);

        }

        /// <summary>
        /// Returns true as soon as one corner of b passes all four angle tests against this box,
        /// using only X and Y. Each test compares an angle of a Triangle built from three of this
        /// box's corners with the matching angle of two triangles in which n replaces a corner. A
        /// test passes only when the box's angle is strictly larger than both. Edges that cross
        /// with no corner of b inside are not seen here; LineIntersection tests edge crossings.
        /// </summary>
        public bool Intersects(RGBoundingBox b)
        {
            bool Intersects = false;

            List<Vector3> v = new List<Vector3>();

            v.Add(b.A);
            v.Add(b.B);
            v.Add(b.C);
            v.Add(b.D);

            foreach (Vector3 n in v)
            {

                // Reset for each candidate point; count reaches 4 only if n passes the test at
                // every corner.
                int count = 0;

                if (new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(C.X, C.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(C.X, C.Y)).getAngleA() &&
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(C.X, C.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleA())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleB() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleC() &&
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleB() >
                new Triangle(new Coordinate(D.X, D.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleC())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(C.X, C.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleC() >
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleC() &&
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleC() >
                new Triangle(new Coordinate(B.X, B.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleC())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(C.X, C.Y), new Coordinate(A.X, A.Y), new Coordinate(D.X, D.Y)).getAngleA() >
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleA() &&
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(A.X, A.Y), new Coordinate(D.X, D.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleA())
                {

                    count++;

                }

                if (count == 4)
                {
                    Intersects = true;
                    break;
                }

            }

            return Intersects;

        }

        /// <summary>
        /// Tests each of this box's edges AB, AC, CD and BD against the same four edges of b,
        /// sixteen pairs in all, and stops at the first crossing. Collinear overlapping edges give
        /// det 0 in segIntersection, so they do not count.
        /// </summary>
        public bool LineIntersection(RGBoundingBox b)
        {
            //AB of rect vs box

            if (segIntersection(A, B, b.A, b.B) == true) return true;

            if (segIntersection(A, B, b.A, b.C) == true) return true;

            if (segIntersection(A, B, b.C, b.D) == true) return true;

            if (segIntersection(A, B, b.B, b.D) == true) return true;

            //AC of rect vs box

            if (segIntersection(A, C, b.A, b.B) == true) return true;

            if (segIntersection(A, C, b.A, b.C) == true) return true;

            if (segIntersection(A, C, b.C, b.D) == true) return true;

            if (segIntersection(A, C, b.B, b.D) == true) return true;

            //CD of rect vs box

            if (segIntersection(C, D, b.A, b.B) == true) return true;

            if (segIntersection(C, D, b.A, b.C) == true) return true;

            if (segIntersection(C, D, b.C, b.D) == true) return true;

            if (segIntersection(C, D, b.B, b.D) == true) return true;

            //BD of rect vs box

            if (segIntersection(B, D, b.A, b.B) == true) return true;

            if (segIntersection(B, D, b.A, b.C) == true) return true;

            if (segIntersection(B, D, b.C, b.D) == true) return true;

            if (segIntersection(B, D, b.B, b.D) == true) return true;

            return false;

        }

        /// <summary>
        /// The parameters hide the corner fields, so A to D here are the arguments, and Z is
        /// ignored. t is where the crossing falls along AB and r where it falls along CD, as
        /// fractions of each segment. Example: A (0,0), B (2,0), C (1,-1), D (1,1) give u (2,0), v
        /// (0,2), det 4 and w (1,-1), so t = 2/4 and r = 2/4, and the segments meet at (1,0). A
        /// touch at an end, with t or r equal to 0 or 1, still returns true.
        /// </summary>
        bool segIntersection(Vector3 A, Vector3 B, Vector3 C, Vector3 D)
        {

            Vector3 u = B - A;
            Vector3 v = D - C;
            float det = (u.X * v.Y) - (u.Y * v.X);

            // If det = 0, then line vectors are parrellel
            if (det == 0) return false; 

            Vector3 w = C - A;
            float t = ((w.X * v.Y) - (w.Y * v.X)) / det;
            if (t < 0 || t > 1) return false;

            float r = ((w.X * u.Y) - (w.Y * u.X)) / det;
            if (r < 0 || r > 1) return false;

            // If t and r are both between 0 and 1, lines are intersected.
            return true;

        }

        /// <summary>
        /// Straight-line length in 3D with Z included, unlike the XY-only intersection tests.
        /// </summary>
        float distance(Vector3 One, Vector3 Two)
        {

            float dx = One.X - Two.X;
            float dy = One.Y - Two.Y;
            float dz = One.Z - Two.Z;
            float d = dx * dx + dy * dy + dz * dz;
            float dist = (float)Math.Sqrt(d);
            return dist;

        }

        /// <summary>
        /// Runs the same corner-inside test as the other overload, with Position added as a fifth
        /// candidate. The result is therefore also true when Position alone passes all four angle
        /// tests.
        /// </summary>
        public bool Intersects(RGBoundingBox b, Vector3 Position)
        {
            bool Intersects = false;

            List<Vector3> v = new List<Vector3>();

            v.Add(b.A);
            v.Add(b.B);
            v.Add(b.C);
            v.Add(b.D);

            v.Add(Position);

            foreach (Vector3 n in v)
            {

                int count = 0;

                if (new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(C.X, C.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(C.X, C.Y)).getAngleA() &&
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(C.X, C.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleA())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleB() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleC() &&
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleB() >
                new Triangle(new Coordinate(D.X, D.Y), new Coordinate(n.X, n.Y), new Coordinate(B.X, B.Y)).getAngleC())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(C.X, C.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleC() >
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleC() &&
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(B.X, B.Y), new Coordinate(D.X, D.Y)).getAngleC() >
                new Triangle(new Coordinate(B.X, B.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleC())
                {

                    count++;

                }

                if (new Triangle(new Coordinate(C.X, C.Y), new Coordinate(A.X, A.Y), new Coordinate(D.X, D.Y)).getAngleA() >
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleA() &&
                new Triangle(new Coordinate(C.X, C.Y), new Coordinate(A.X, A.Y), new Coordinate(D.X, D.Y)).getAngleA() >
                new Triangle(new Coordinate(A.X, A.Y), new Coordinate(n.X, n.Y), new Coordinate(D.X, D.Y)).getAngleA())
                {

                    count++;

                }

                if (count == 4)
                {
                    Intersects = true;
                    break;
                }

            }

            return Intersects;
        }
    }
}
