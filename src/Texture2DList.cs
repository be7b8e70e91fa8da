/*
 * Holds a list of textures with a frame index, textureNumber, that countDown steps forward once
 * every eight calls; nothing here wraps the index back inside tList.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;


namespace Obmetra
{
    public class Texture2DList
    {
        public List<Texture2D> tList = new List<Texture2D>();

        public int textureNumber = 0;

        public string color = "";

        public int count = 0;

        public Texture2DList() { }

        public Texture2DList(List<Texture2D> n)
        {

            // Keeps the caller's list itself, so add also changes that list.
            tList = n;

        }

        public void add(Texture2D n)
        {

            tList.Add(n);

        }

        /// <summary>
        /// The new list holds the same texture objects; textureNumber, color and count start at
        /// their defaults.
        /// </summary>
        public Texture2DList createNewTList()
        {

            List<Texture2D> t = new List<Texture2D>();

            foreach (Texture2D tx in tList)
            {
                t.Add(tx);
            }

            return new Texture2DList(t);

        }

        /// <summary>
        /// Starting from count 0, the first call moves to frame 1 and sets count to 7; eight more
        /// calls bring it below zero again.
        /// </summary>
        public void countDown()
        {
            
            count--;

            if(count < 0)
            {

                textureNumber++;
                count = 7;

            }

        }

    }
}
