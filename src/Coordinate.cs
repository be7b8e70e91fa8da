/*
 * Holds an immutable 2D point with a copy constructor, Euclidean distance and bracketed text
 * output.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace Obmetra
{
    public class Coordinate
    {
        private float x;
        private float y;

        public Coordinate(float newX, float newY)
        {
            x = newX;
            y = newY;
        }
        public Coordinate(Coordinate toBeCopied)
        {
            x = toBeCopied.getX();
            y = toBeCopied.getY();
        }

        public float getX()
        {
            return x;
        }

        public float getY()
        {
            return y;
        }

        /// <summary>
        /// Computes the straight-line distance, so (0,0) to (3,4) gives 9 + 16 = 25 and a square
        /// root of 5, taken in double and cast back to float.
        /// </summary>
        public float distanceTo(Coordinate target)
        {
            float xDist = x - target.getX();
            float yDist = y - target.getY();

            float xDistSqr = xDist * xDist;
            float yDistSqr = yDist * yDist;

            float totalDistSqr = xDistSqr + yDistSqr;

            return (float) System.Math.Sqrt(totalDistSqr);
        }
        /// <summary>
        /// Uses default float formatting, so the current culture picks the decimal separator, as in
        /// "(1.5, 2)".
        /// </summary>
        public string toString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
