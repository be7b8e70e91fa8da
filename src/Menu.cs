/*
 * Shows a start menu and holds a small container for a 3D model. ModelContainer keeps a model
 * together with its absolute bone transforms, filled once when it is built. Menu is a drawable
 * game component. LoadGraphicsContent loads the menu, digit and ring textures. Update waits out a
 * start-up delay and then watches gamepads and keys to pick the controlling player and leave the
 * menu. While atMenu is set, Draw shows a blinking play prompt, a high-score label and a
 * seven-digit high score, placed with a shared world-to-screen mapping over the xbounds by ybounds
 * area.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Obmetra
{
    /// <summary>
    /// Pairs a model with the absolute bone transforms computed when the container is built.
    /// </summary>
    public class ModelContainer
    {
        public Model model;

        /// <summary>
        /// Holds the caller's array itself, not a copy, so the caller and this container share the
        /// same transforms.
        /// </summary>
        public Matrix[] boneTransforms;
        public Matrix newTransforms;
        public string sname;

        public ModelContainer(string _sname, Model _model, Matrix[] _boneTransforms)
        {
            sname = _sname;
            model = _model;
            boneTransforms = _boneTransforms;
            // Fills boneTransforms in place with each bone's transform relative to the model root,
            // so the array passed in must be sized for the model's bones.
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);
        }

    }
    /// <summary>
    /// Menu screen component; Update and Draw run through the game's component loop, and Draw only
    /// renders while atMenu is true.
    /// </summary>
    public class Menu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private ContentManager _content;


        /// <summary>
        /// True until the first gamepad press picks controllingPlayer; after that, Update only
        /// watches that player's pad and the keyboard.
        /// </summary>
        public bool justStart = true;
        /// <summary>
        /// Half-width of the world area; x from -xbounds to +xbounds maps to 0 through the window
        /// width, and ybounds does the same for height with y flipped so that up is positive.
        /// </summary>
        public float xbounds = 30f;                                   //max x bounds
        public float ybounds = 23f;
        public SignedInGamer controllingGamer = null;
        /// <summary>
        /// Update only ever clears this flag; nothing here sets it back to true.
        /// </summary>
        public bool atMenu = true;
        public bool gameStart = false;
        public bool canPlay = true;
        public int waveTimer = 0;

        public SignedInGamer P1;
        public SignedInGamer P2;
        public SignedInGamer P3;
        public SignedInGamer P4;
        public Texture2D play;
        public Texture2D play2;
        public SpriteBatch spriteBatch;
        public Matrix SpriteScale;
        /// <summary>
        /// Must be assigned before LoadGraphicsContent runs, because the SpriteBatch is built from
        /// its device and the constructor does not set it.
        /// </summary>
        public GraphicsDeviceManager graphics;
        public List<Texture2DList> listList = new List<Texture2DList>();
        public int highScore = 0;
        /// <summary>
        /// Number of Draw calls each half of the prompt blink lasts.
        /// </summary>
        public int blinkMax = 20;
        /// <summary>
        /// Update calls to skip before any input is read; at the default of 60, the first 60
        /// updates only count down, and nothing here resets it, so the delay happens once.
        /// </summary>
        public int noPlay = 60;
        /// <summary>
        /// Walks between 0 and blinkMax. Draw uses it together with blink to decide which prompt
        /// texture to show.
        /// </summary>
        public int blinkCount = 0;
        public bool blink = false; // true = play button, false = play2 button

        public Texture2D HS; //high score

        //numbers
        public Texture2D zero;
        public Texture2D one;
        public Texture2D two;
        public Texture2D three;
        public Texture2D four;
        public Texture2D five;
        public Texture2D six;
        public Texture2D seven;
        public Texture2D eight;
        public Texture2D nine;

        /// <summary>
        /// Scratch field that drawScore sets to the texture for the digit it is about to draw.
        /// </summary>
        public Texture2D bh;

        //rings
        public Texture2D b1;
        public Texture2D b2;
        public Texture2D b3;
        public Texture2D b4;
        public Texture2D b5;
        public Texture2D b6;
        public Texture2D b7;
        public Texture2D b8;
        public Texture2D b9;
        public Texture2D b10;
        public Texture2D b11;
        public Texture2D b12;
        public Texture2D b13;
        public Texture2D b14;
        public Texture2D b15;
        public Texture2D b16;
        public Texture2D b17;
        public Texture2D b18;
        public Texture2D b19;
        public Texture2D b20;
        public Texture2D b21;
        public Texture2D b22;
        public Texture2D b23;
        public Texture2D b24;
        public Texture2D b25;

        /// <summary>
        /// Ring frames, filled in file order from blue.01 to blue.25 during LoadGraphicsContent.
        /// </summary>
        public Texture2DList blue = new Texture2DList();

        private Game game;
        /// <summary>
        /// Set once by the first press while justStart is true, and used afterwards to read the
        /// gamepad that may leave the menu.
        /// </summary>
        public PlayerIndex controllingPlayer;
        private Matrix _forksTransform;

        /// <summary>
        /// Only stores the content manager and game; textures and the sprite batch come later in
        /// LoadGraphicsContent.
        /// </summary>
        public Menu(Game game, ContentManager content): base(game)
        {
            _content = content;
            this.game = game;
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            play = _content.Load<Texture2D>("Content/Models/Menu/FiretoPlay");
            play2 = _content.Load<Texture2D>("Content/Models/Menu/FiretoPlay2");

            HS = _content.Load<Texture2D>("Content/Models/Menu/HighScore");

            zero = _content.Load<Texture2D>("Content/Models/Score/0");
            one = _content.Load<Texture2D>("Content/Models/Score/1");
            two = _content.Load<Texture2D>("Content/Models/Score/2");
            three = _content.Load<Texture2D>("Content/Models/Score/3");
            four = _content.Load<Texture2D>("Content/Models/Score/4");
            five = _content.Load<Texture2D>("Content/Models/Score/5");
            six = _content.Load<Texture2D>("Content/Models/Score/6");
            seven = _content.Load<Texture2D>("Content/Models/Score/7");
            eight = _content.Load<Texture2D>("Content/Models/Score/8");
            nine = _content.Load<Texture2D>("Content/Models/Score/9");

            b1 = _content.Load<Texture2D>("Content/Models/rings/blue.01");
            b2 = _content.Load<Texture2D>("Content/Models/rings/blue.02");
            b3 = _content.Load<Texture2D>("Content/Models/rings/blue.03");
            b4 = _content.Load<Texture2D>("Content/Models/rings/blue.04");
            b5 = _content.Load<Texture2D>("Content/Models/rings/blue.05");
            b6 = _content.Load<Texture2D>("Content/Models/rings/blue.06");
            b7 = _content.Load<Texture2D>("Content/Models/rings/blue.07");
            b8 = _content.Load<Texture2D>("Content/Models/rings/blue.08");
            b9 = _content.Load<Texture2D>("Content/Models/rings/blue.09");
            b10 = _content.Load<Texture2D>("Content/Models/rings/blue.10");
            b11 = _content.Load<Texture2D>("Content/Models/rings/blue.11");
            b12 = _content.Load<Texture2D>("Content/Models/rings/blue.12");
            b13 = _content.Load<Texture2D>("Content/Models/rings/blue.13");
            b14 = _content.Load<Texture2D>("Content/Models/rings/blue.14");
            b15 = _content.Load<Texture2D>("Content/Models/rings/blue.15");
            b16 = _content.Load<Texture2D>("Content/Models/rings/blue.16");
            b17 = _content.Load<Texture2D>("Content/Models/rings/blue.17");
            b18 = _content.Load<Texture2D>("Content/Models/rings/blue.18");
            b19 = _content.Load<Texture2D>("Content/Models/rings/blue.19");
            b20 = _content.Load<Texture2D>("Content/Models/rings/blue.20");
            b21 = _content.Load<Texture2D>("Content/Models/rings/blue.21");
            b22 = _content.Load<Texture2D>("Content/Models/rings/blue.22");
            b23 = _content.Load<Texture2D>("Content/Models/rings/blue.23");
            b24 = _content.Load<Texture2D>("Content/Models/rings/blue.24");
            b25 = _content.Load<Texture2D>("Content/Models/rings/blue.25");
            
            // Adding in numeric order keeps the frames in sequence for whatever steps through the
            // ring animation.
            blue.add(b1);
            blue.add(b2);
            blue.add(b3);
            blue.add(b4);
            blue.add(b5);
            blue.add(b6);
            blue.add(b7);
            blue.add(b8);
            blue.add(b9);
            blue.add(b10);
            blue.add(b11);
            blue.add(b12);
            blue.add(b13);
            blue.add(b14);
            blue.add(b15);
            blue.add(b16);
            blue.add(b17);
            blue.add(b18);
            blue.add(b19);
            blue.add(b20);
            blue.add(b21);
            blue.add(b22);
            blue.add(b23);
            blue.add(b24);
            blue.add(b25);
            base.LoadGraphicsContent(loadAllContent);
        }

        public override void Update(GameTime gameTime)
        {
            // Input is ignored until noPlay reaches zero, so a button held during start-up does
            // not skip the menu at once.
            if (noPlay <= 0)
            {
                KeyboardState keys = Keyboard.GetState();
                if (justStart == true)
                {
                    // Pads are tested from One to Four, so if several are pressed in the same
                    // update, the lowest-numbered one takes control. The keyboard is not read in
                    // this first-press branch.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed)
                    {
                        controllingPlayer = PlayerIndex.One;
                        // controllingGamer stays null when no signed-in gamer uses this pad;
                        // code that reads it has to allow for that.
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex.Equals(controllingPlayer))
                            {
                                controllingGamer = gamer;
                                break;
                            }
                        }
                        // Clearing both flags at once means the first press both fixes the
                        // controller and leaves the menu in that same update.
                        justStart = false;
                        atMenu = false;
                    }
                    else if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Pressed)
                    {
                        controllingPlayer = PlayerIndex.Two;
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex.Equals(controllingPlayer))
                            {
                                controllingGamer = gamer;
                                break;
                            }
                        }
                        justStart = false;
                        atMenu = false;
                    }
                    else if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Three).Buttons.B == ButtonState.Pressed)
                    {
                        controllingPlayer = PlayerIndex.Three;
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex.Equals(controllingPlayer))
                            {
                                controllingGamer = gamer;
                                break;
                            }
                        }
                        justStart = false;
                        atMenu = false;
                    }
                    else if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Four).Buttons.B == ButtonState.Pressed)
                    {
                        controllingPlayer = PlayerIndex.Four;
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex.Equals(controllingPlayer))
                            {
                                controllingGamer = gamer;
                                break;
                            }
                        }
                        justStart = false;
                        atMenu = false;
                    }
                }
                else
                {
                    // Later exits accept Z or X on the keyboard, or A or B on the controlling pad
                    // only; presses on other pads are ignored.
                    if (keys.IsKeyDown(Keys.Z) || keys.IsKeyDown(Keys.X) || GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed || GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
                    {
                        atMenu = false;
                    }
                }
            }
            else
                noPlay--;
        }

        /// <summary>
        /// Draws nothing of its own unless atMenu is set. The blink counter advances once per Draw
        /// call, not per second.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (atMenu)
            {
                // Immediate mode draws each sprite as it is submitted, and SaveState restores the
                // device's render states at End, so the 3D drawing done elsewhere is not disturbed
                // by the sprite states.
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                float px = (0 + xbounds)/ (2 * xbounds) * Game.Window.ClientBounds.Width;
                float py = (Game.Window.ClientBounds.Height) - ((17 + ybounds)/(2 * ybounds) * Game.Window.ClientBounds.Height);
                // Traced from blinkCount 0 with blink false: the count climbs over 20 calls
                // showing play2, one call at 20 switches to play, then it falls from 20 to 0
                // showing play. That makes a 41-call cycle of 21 play frames and 20 play2 frames.
                if (blinkCount > 0 && blink == true)
                {
                    blinkCount--;
                    blink = true;
                }
                else if (blinkCount < blinkMax)
                {
                    blinkCount++;
                    blink = false;
                }
                else
                {
                    blinkCount = blinkMax;
                    blink = true;
                }
                

                if (blink == true)
                {
                    // World point (0, 0) is the window centre; at 640 by 480 this gives px = 30/60
                    // * 640 = 320 and py = 480 - 23/46 * 480 = 240.
                    px = (0 + xbounds) / (2 * xbounds) * Game.Window.ClientBounds.Width;
                    py = (Game.Window.ClientBounds.Height) - ((0 + ybounds) / (2 * ybounds) * Game.Window.ClientBounds.Height);

                    // Only window heights of 480, 720 and 1080 are handled; at any other height
                    // the prompt is not drawn. Scale shrinks with width, for example 640 / 1024 -
                    // 0.05 = 0.575. Alpha 128 draws the prompt at about half opacity under
                    // AlphaBlend.
                    if (Game.Window.ClientBounds.Height == 480)
                        spriteBatch.Draw(play, new Vector2(px, py), null, new Color(255, 255, 255, 128), 0, new Vector2(play.Width / 2, play.Height / 2), (Game.Window.ClientBounds.Width / 1024f) - .05f, SpriteEffects.None, 0);
                    else if (Game.Window.ClientBounds.Height == 720)
                        spriteBatch.Draw(play, new Vector2(px - 320, py - 120), null, new Color(255, 255, 255, 128), 0, new Vector2(play.Width / 2, play.Height / 2), (Game.Window.ClientBounds.Width / 1985f) - .05f, SpriteEffects.None, 0);
                    else if (Game.Window.ClientBounds.Height == 1080)
                        spriteBatch.Draw(play, new Vector2(px - 640, py - 300), null, new Color(255, 255, 255, 128), 0, new Vector2(play.Width / 2, play.Height / 2), (Game.Window.ClientBounds.Width / 2994f) - .05f, SpriteEffects.None, 0);
                }
                else
                {
                    px = (0 + xbounds) / (2 * xbounds) * Game.Window.ClientBounds.Width;
                    py = (Game.Window.ClientBounds.Height) - ((0 + ybounds) / (2 * ybounds) * Game.Window.ClientBounds.Height);

                    if(Game.Window.ClientBounds.Height == 480)
                       spriteBatch.Draw(play2, new Vector2(px,py), null, new Color(255, 255, 255, 128), 0, new Vector2(play2.Width / 2, play2.Height / 2), (Game.Window.ClientBounds.Width / 1024f) - .05f, SpriteEffects.None, 0);
                    else if (Game.Window.ClientBounds.Height == 720)
                        spriteBatch.Draw(play2, new Vector2(px - 320, py - 120), null, new Color(255, 255, 255, 128), 0, new Vector2(play2.Width / 2, play2.Height / 2), (Game.Window.ClientBounds.Width / 1985f) - .05f, SpriteEffects.None, 0);
                    else if (Game.Window.ClientBounds.Height == 1080)
                        spriteBatch.Draw(play2, new Vector2(px - 640, py - 300), null, new Color(255, 255, 255, 128), 0, new Vector2(play2.Width / 2, play2.Height / 2), (Game.Window.ClientBounds.Width / 2994f) - .05f, SpriteEffects.None, 0);
                }

                //Special graphics for High Scores
                px = (-17.9f  + xbounds)/ (2 * xbounds) * Game.Window.ClientBounds.Width;
                // World point (-17.9, 18.1) sits near the top left; at 640 by 480 the label is
                // centred at about (129, 51). The larger resolutions shift it further by fixed
                // pixel offsets.
                py = (Game.Window.ClientBounds.Height) - ((18.1f + ybounds) / (2 * ybounds) * Game.Window.ClientBounds.Height);
                if (Game.Window.ClientBounds.Height == 480)
                    spriteBatch.Draw(HS, new Vector2(px, py), null, new Color(256, 256, 256, 256), 0, new Vector2(HS.Width / 2, HS.Height / 2), (Game.Window.ClientBounds.Width / 1024f) - .2f, SpriteEffects.None, 0);
                else if (Game.Window.ClientBounds.Height == 720)
                    spriteBatch.Draw(HS, new Vector2(px - 60, py - 40), null, new Color(256, 256, 256, 256), 0, new Vector2(HS.Width / 2, HS.Height / 2), (Game.Window.ClientBounds.Width / 1900f) - .2f, SpriteEffects.None, 0);
                else if (Game.Window.ClientBounds.Height == 1080)
                    spriteBatch.Draw(HS, new Vector2(px - 180, py - 80), null, new Color(256, 256, 256, 256), 0, new Vector2(HS.Width / 2, HS.Height / 2), (Game.Window.ClientBounds.Width / 2500f) - .2f, SpriteEffects.None, 0);

                // Must run before End because drawScore draws through the same open sprite batch.
                drawScore(highScore);
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws number as seven digit sprites starting at world point (-12.5, 18.1), padding the
        /// front with zero sprites, so 1234 shows as 0001234.
        /// </summary>
        private void drawScore(int number)
        {
            string num = "" + number;
            // Count of leading zero sprites. For 1234 it is 7 - 4 = 3. A number longer than seven
            // digits makes it negative, and only its first seven characters are drawn.
            int numHigh = 7 - num.Length;
            int match = 0;
            float py = (18.1f);
            float px = -12.5f;

            // Each of the seven passes draws either a padding zero or the next character of num,
            // then moves px right.
            for (int i = 0; i < 7; i++)
            {
                if (numHigh > 0)
                {
                    // Padding uses the same zero texture as a real 0 digit, so the padding looks
                    // the same as real zeros.
                    bh = zero;

                    float x = (px + xbounds) / (2 * xbounds) * Game.Window.ClientBounds.Width;
                    float y = (Game.Window.ClientBounds.Height) - ((py + ybounds) / (2 * ybounds) * Game.Window.ClientBounds.Height);
                    // The world step per digit shrinks as resolution grows: 2 units at 480, 1 at
                    // 720, 0.5 at 1080. At 640 pixels wide, 2 units is 2 / 60 * 640, about 21
                    // pixels. At other heights nothing is drawn and px does not advance.
                    if (Game.Window.ClientBounds.Height == 480)
                    { spriteBatch.Draw(bh, new Vector2(x, y), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 1024f) +.5f, SpriteEffects.None, 0); px += 2f; }
                    else if (Game.Window.ClientBounds.Height == 720)
                    { spriteBatch.Draw(bh, new Vector2(x - 110, y - 42), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 1900f) +.5f, SpriteEffects.None, 0); px += 1f; }
                    else if (Game.Window.ClientBounds.Height == 1080)
                    { spriteBatch.Draw(bh, new Vector2(x - 280, y - 82), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 2600f) +.5f, SpriteEffects.None, 0); px += .5f; }

                    numHigh--;
                }
                else
                {
                    // Maps the character at match to its texture. Any character other than 1 to 9,
                    // such as 0 or a leading minus sign from a negative score, falls through to
                    // the zero texture.
                    if (num.Substring(match, 1).Equals("1"))
                        bh = one;
                    else if (num.Substring(match, 1).Equals("2"))
                        bh = two;
                    else if (num.Substring(match, 1).Equals("3"))
                        bh = three;
                    else if (num.Substring(match, 1).Equals("4"))
                        bh = four;
                    else if (num.Substring(match, 1).Equals("5"))
                        bh = five;
                    else if (num.Substring(match, 1).Equals("6"))
                        bh = six;
                    else if (num.Substring(match, 1).Equals("7"))
                        bh = seven;
                    else if (num.Substring(match, 1).Equals("8"))
                        bh = eight;
                    else if (num.Substring(match, 1).Equals("9"))
                        bh = nine;
                    else
                        bh = zero;

                    float x = (px + xbounds) / (2 * xbounds) * Game.Window.ClientBounds.Width;
                    float y = (Game.Window.ClientBounds.Height) - ((py + ybounds) / (2 * ybounds) * Game.Window.ClientBounds.Height);
                    if (Game.Window.ClientBounds.Height == 480)
                    { spriteBatch.Draw(bh, new Vector2(x, y), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 1024f) + .5f, SpriteEffects.None, 0); px += 2f; }
                    else if (Game.Window.ClientBounds.Height == 720)
                    { spriteBatch.Draw(bh, new Vector2(x - 110, y - 42), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 1900f) + .5f, SpriteEffects.None, 0); px += 1f; }
                    else if (Game.Window.ClientBounds.Height == 1080)
                    { spriteBatch.Draw(bh, new Vector2(x-280,y-82), null, new Color(256, 256, 256, 256), 0, new Vector2(bh.Width / 2, bh.Height / 2), (Game.Window.ClientBounds.Width / 2600f) + .5f, SpriteEffects.None, 0); px += .5f; }

                    // Advances to the next character only after a real digit is drawn, since
                    // padding passes do not use num.
                    match++;
                }
            }
        }
    }
}
