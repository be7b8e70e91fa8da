/*
 * Runs a boss encounter as an XNA drawable component. Each level surrounds the boss with coloured
 * blocks. The boss turns toward the altposition point and fires shots of its current colour, and
 * destroyed blocks of that colour launch missiles that steer toward the same point. Update builds
 * the layout for levelNumber whenever levelSet is false; once the player is alive, the menu is
 * closed and levelCountDown has run out, it picks colours, aims, fires, and lets blocks lying in
 * the line from boss to target count down and shoot. Every component it spawns sits both in
 * Game.Components and in one of its lists, and leaves both together. Draw renders the model chosen
 * by State and colour, plus a short-lived health bar.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Obmetra
{
    /// <summary>
    /// Gameplay in Update runs only while canPlay is true, and Draw does nothing while the menu is
    /// showing. graphics must be assigned before content loads. menu, pF, soundList and
    /// explosionList are also read from outside fields, so they must be set before the first Update
    /// or Draw.
    /// </summary>
    public class BossOne : Microsoft.Xna.Framework.DrawableGameComponent
    {

        //This model is a boss from the video game "Radial Gun"
        //The enemy will rotate to face the player and when a block of the current color is destroyed
        //a missile of that color is released towards the player
        #region Content Managers
        private ContentManager _content;
        /// <summary>
        /// The boss model. Its position is the vertex for aiming and the anchor of the health bar,
        /// and its first model container supplies the collision volumes set in the constructor.
        /// </summary>
        public Entity entity;
#endregion
        #region Level Stuff
        public bool levelBool = false;
        /// <summary>
        /// Selects the layout Update builds while levelSet is false. Values 1 to 17 each map to a
        /// layout method. Any other value builds nothing, which leaves blockArray empty, so the
        /// boss is marked dead on every update.
        /// </summary>
        public int levelNumber = 1;
        public bool levelNumberBool = false;
        /// <summary>
        /// When false, Update skips everything (layout building, timers and cleanup) and only calls
        /// the base update.
        /// </summary>
        public bool canPlay = true;
        public List<bool> levelList = new List<bool>();
        #endregion
        #region movement
        /// <summary>
        /// Scratch step values reused for each enemy missile in turn. After Update they hold the
        /// last missile's step, and nothing carries over between missiles.
        /// </summary>
        private float xMove = 0f;
        private float yMove = 0f;
        public bool levelGoBool = false;
        /// <summary>
        /// Names of sounds to play. This class only appends "bossfire", "boxfire" and "bossdead" to
        /// it.
        /// </summary>
        public List<string> soundList;
        public Menu menu;
        public Game game;
        public Player pF;//Need to go from Level to Enemies to Boss to create explosion effect when dead
        /// <summary>
        /// Receives the boss position whenever cleanup empties blockArray; this class only adds to
        /// it.
        /// </summary>
        public List<Vector2> explosionList;
        #endregion
        #region Boundaries
        /// <summary>
        /// Half-width and half-height of the play area in world units. The health bar uses them to
        /// map world position to pixels: x from -30 to 30 spans the window width, and y from -23 to
        /// 23 spans its height.
        /// </summary>
        public float xbounds = 30f;
        public float ybounds = 23f;
        public float speed = 0.1f;
        #endregion
        #region Matrices
        public Matrix SpriteScale;
        #endregion
        #region Blue
        /// <summary>
        /// Health meter texture. Draw shows a 3-pixel strip from its left eighth, shortened in
        /// proportion to hp.
        /// </summary>
        public Texture2D bh;
        /// <summary>
        /// Twenty-five ring frames, loaded in LoadGraphicsContent and appended to the blue list in
        /// number order.
        /// </summary>
        public Texture2D b1; public Texture2D b2; public Texture2D b3; public Texture2D b4; public Texture2D b5;
        public Texture2D b6; public Texture2D b7; public Texture2D b8; public Texture2D b9; public Texture2D b10;
        public Texture2D b11; public Texture2D b12; public Texture2D b13; public Texture2D b14; public Texture2D b15;
        public Texture2D b16; public Texture2D b17; public Texture2D b18; public Texture2D b19; public Texture2D b20;
        public Texture2D b21; public Texture2D b22; public Texture2D b23; public Texture2D b24; public Texture2D b25;
        #endregion
        #region Objects
        /// <summary>
        /// Blocks of the current level, each also in Game.Components. An empty list means the level
        /// is cleared, and the boss is marked dead on the next update.
        /// </summary>
        public List<Block> blockArray = new List<Block>();
        /// <summary>
        /// Projectiles fired by blocks. They are dropped when they report amIGarbage or when the
        /// boss dies, but not when the player runs out of lives.
        /// </summary>
        public List<BlockProjectile> blockPArray = new List<BlockProjectile>();
        /// <summary>
        /// Missiles launched from destroyed blocks that match the boss colour. Each one is steered
        /// and moved every update while canPlay holds.
        /// </summary>
        public List<EMissile> eMissileArray = new List<EMissile>();
        /// <summary>
        /// Projectiles fired by the boss itself. This list emptying during a death update is what
        /// queues the boss death sound.
        /// </summary>
        public List<BProjectile> bProjectileArray = new List<BProjectile>();
        /// <summary>
        /// Effects tracked here only for cleanup. They are removed on amIGarbage, on boss death or
        /// when the player has no lives.
        /// </summary>
        public List<Beffect> bEffectArray = new List<Beffect>();
        public List<Texture2DList> listList = new List<Texture2DList>();
        public Texture2DList blue = new Texture2DList();
        #endregion
        #region Looking
        public int waveTimer = 0;
        /// <summary>
        /// Boss health, reset to 300 by every layout method. Exactly 0 marks the boss dead, and hp
        /// / maxHP scales the health bar.
        /// </summary>
        public float hp = 300f;
        public float maxHP = 300f;
        /// <summary>
        /// Current boss colour as one letter: "r", "g" or "b". It picks the drawn model, the colour
        /// of boss shots, which grey-toggled blocks show colour, and which destroyed blocks release
        /// missiles.
        /// </summary>
        public string color = "r";
        /// <summary>
        /// Counter for boss shots. A shot is made when it reads 0 at the aiming step, and the end
        /// of Update wraps it from -1 back to 11. While the boss keeps aiming, that gives one shot
        /// every 12 updates.
        /// </summary>
        public int shotTime = 0;
        /// <summary>
        /// One of "still", "looking" or "dead". Draw appends color to the first two to find a model
        /// container, e.g. "stillb". Aiming runs only when the previous update left it other than
        /// "still".
        /// </summary>
        public string State = "still";
        private int animationTime = 40;
        #endregion
        /// <summary>
        /// Countdown to the next random colour pick. In normal play a pick resets it to 150, and a
        /// zero reached outside normal play wraps it to 90 instead.
        /// </summary>
        private int randomGenTime = 90;
        public int deadCount = 200;
        #region Collision Time
        /// <summary>
        /// Draws left for the health bar. Draw shows the bar while this is positive and lowers it
        /// once per draw, so from 90 the bar shows for 90 draws unless it is set again.
        /// </summary>
        public int collisionTime = 90;
        #endregion
        #region Level Numbers
        public Texture2D zero; public Texture2D one; public Texture2D two; public Texture2D three; public Texture2D four;
        public Texture2D five; public Texture2D six; public Texture2D seven; public Texture2D eight; public Texture2D nine;
        public Texture2D go; public Texture2D level;
        #endregion
        /// <summary>
        /// Normal play waits until this is at or below 0. Every layout sets it to 300, and Update
        /// here does not lower it.
        /// </summary>
        public int levelCountDown = 300;
        /// <summary>
        /// True once the current level's blocks exist. Update builds a layout only while it is
        /// false and clears it when the boss dies, so the following update rebuilds the level for
        /// levelNumber.
        /// </summary>
        public bool levelSet = false;
        private bool reverse = false;
        /// <summary>
        /// Matches the highest levelNumber that Update maps to a layout.
        /// </summary>
        public int maxLevel = 17;

        #region Drawing and Turning

        #region Graphics Device Manager
        /// <summary>
        /// Must be assigned before LoadGraphicsContent, since the sprite batch is created from its
        /// device. It is also handed to every block created.
        /// </summary>
        public GraphicsDeviceManager graphics;
        #endregion
        #region SpriteBatch
        public SpriteBatch spriteBatch;
        #endregion
        /// <summary>
        /// Shared scratch for the last computed turn. Within one update it is overwritten by the
        /// boss aim and then by each missile.
        /// </summary>
        public float turnDegrees = 0f;

        private Matrix _forksTransform;
        #endregion
        /// <summary>
        /// Loads the boss entity from the Benemy model folder and builds its box and sphere from
        /// the first model container only; the loop breaks after one pass. With no containers,
        /// neither collision volume is set here.
        /// </summary>
        public BossOne(Game game, ContentManager content)
            : base(game)
        {
			_content = content;
            this.game = game;
            ModelLoader loader = new ModelLoader("Content/Models/Benemy/");
            entity = loader.CreateEntity("Benemy", _content);
            foreach (ModelContainer mC in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref mC.boneTransforms, mC.model);
                entity.sphereCollision = GetBoundingSphere(ref mC.boneTransforms, mC.model);
                break;
            }
            entity.set(0f, 0f, 0f);
        }
        /// <summary>
        /// Every layout method follows one pattern. It resets hp to 300, deadCount to 200, State to
        /// "still" and levelCountDown to 300, and sets levelSet. It then creates blocks, gives each
        /// graphics and menu, inserts each at the front of Game.Components and adds it to
        /// blockArray; a block in only one of those would not update or would not be cleaned up.
        /// This layout places four long faded blocks on the diagonals: blue upper right and upper
        /// left, red lower left, green lower right, with fadeCountMax 100, 190, 50 and 260.
        /// </summary>
        public void LevelEleven()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, 4.5f, 4.4f, 0f, "Content/Models/BlueBlockLong/", "Blue", -45f);//+-+
            b6.State = "regular";
            b6.fadeCountMax = 100;
            b6.isLong = true;
            b6.faded = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -4.5f, -4.5f, 0f, "Content/Models/RedBlockLong/", "Red", 135f);//+-+
            b3.faded = true;
            b3.isLong = true;
            b3.fadeCountMax = 190;
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 4.5f, -4.5f, 0f, "Content/Models/GreenBlockLong/", "Green", -135f);//-+-
            b4.faded = true;
            b4.isLong = true;
            b4.fadeCountMax = 50;
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, -4.5f, 4.4f, 0f, "Content/Models/BlueBlockLong/", "Blue", 45f);//-+
            b5.State = "regular";
            b5.faded = true;
            b5.isLong = true;
            b5.fadeCountMax = 260;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// Eight faded blocks in LevelSeven's placement. Long blue blocks sit above and below, long
        /// red left and long green right at x ±8.47, short blue blocks at (±5.2, 10), short red at
        /// (-5.2, -10) and short green at (5.2, -10). Each has its own fadeCountMax, from 50 to
        /// 320.
        /// </summary>
        public void LevelTwelve()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.faded = true;
            b6.fadeCountMax = 100;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -8.47f, -0.55f, 0f, "Content/Models/RedBlockLong/", "Red", 90f);//+-+
            b3.isLong = true;
            b3.State = "regular";
            b3.faded = true;
            b3.fadeCountMax = 70;
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 8.47f, -0.6f, 0f, "Content/Models/GreenBlockLong/", "Green", -90f);//-+-
            b4.isLong = true;
            b4.faded = true;
            b4.fadeCountMax = 230;
            b4.State = "regular";
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.faded = true;
            b5.fadeCountMax = 300;
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.faded = true;
            b7.fadeCountMax = 150;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.faded = true;
            b8.fadeCountMax = 320;
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            blockArray.Add(b1);
            b1.faded = true;
            b1.fadeCountMax = 195;
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            blockArray.Add(b2);
            b2.faded = true;
            b2.fadeCountMax = 50;
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// LevelOne's four-block placement with every block grey-toggled. Each starts grey and
        /// shows its colour only while that colour matches the boss colour.
        /// </summary>
        public void LevelThirteen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 4f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.Grey = true;
            b6.GreyToggle = true;
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -2.47f, -0.55f, 0f, "Content/Models/RedBlock/", "Red", 90f);//+-+
            b3.GreyToggle = true;
            b3.Grey = true;
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 2.47f, -0.6f, 0f, "Content/Models/GreenBlock/", "Green", -90f);//-+-
            b4.GreyToggle = true;
            b4.Grey = true;
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -5.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.GreyToggle = true;
            b5.Grey = true;
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// LevelFour's eight short blocks with grey toggling. Blue sits at the four corners (±5.2,
        /// ±10), red at (-7.47, ±2) and green at (7.47, ±2).
        /// </summary>
        public void LevelFourteen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.GreyToggle = true;
            b7.Grey = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.GreyToggle = true;
            b8.Grey = true;
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b3 = new Block(Game, _content, -7.47f, 2f, 0f, "Content/Models/RedBlock/", "Red", 45f);//+-+
            b3.GreyToggle = true;
            b3.Grey = true;
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 7.47f, 2f, 0f, "Content/Models/GreenBlock/", "Green", -45f);//-+-
            b4.GreyToggle = true;
            b4.Grey = true;
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", 135f);//+-+
            b1.State = "regular";
            b1.GreyToggle = true;
            b1.Grey = true;
            b1.graphics = graphics;
            b1.menu = menu;
            Game.Components.Insert(0, b1);
            blockArray.Add(b1);
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", -135f);//-+-
            b2.State = "regular";
            b2.GreyToggle = true;
            b2.Grey = true;
            b2.graphics = graphics;
            b2.menu = menu;
            Game.Components.Insert(0, b2);
            blockArray.Add(b2);
            Block b9 = new Block(Game, _content, -7.47f, -2f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b9.GreyToggle = true;
            b9.Grey = true;
            blockArray.Add(b9);
            b9.graphics = graphics;
            Game.Components.Insert(0, b9);
            b9.menu = menu;
            Block b10 = new Block(Game, _content, 7.47f, -2f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b10.GreyToggle = true;
            b10.Grey = true;
            blockArray.Add(b10);
            b10.graphics = graphics;
            Game.Components.Insert(0, b10);
            b10.menu = menu;
        }
        /// <summary>
        /// LevelSeven's eight-block placement, long and short together, with grey toggling on every
        /// block.
        /// </summary>
        public void LevelFifteen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.GreyToggle = true;
            b6.Grey = true;
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -8.47f, -0.55f, 0f, "Content/Models/RedBlockLong/", "Red", 90f);//+-+
            b3.isLong = true;
            b3.GreyToggle = true;
            b3.Grey = true;
            b3.State = "regular";
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 8.47f, -0.6f, 0f, "Content/Models/GreenBlockLong/", "Green", -90f);//-+-
            b4.isLong = true;
            b4.GreyToggle = true;
            b4.Grey = true;
            b4.State = "regular";
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.GreyToggle = true;
            b5.Grey = true;
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.GreyToggle = true;
            b7.Grey = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.GreyToggle = true;
            b8.Grey = true;
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b1.GreyToggle = true;
            b1.Grey = true;
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b2.GreyToggle = true;
            b2.Grey = true;
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// LevelThree's four short corner blocks with grey toggling.
        /// </summary>
        public void LevelSixteen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.Grey = true;
            b7.GreyToggle = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.Grey = true;
            b8.GreyToggle = true;
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b1.Grey = true;
            b1.GreyToggle = true;
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b2.Grey = true;
            b2.GreyToggle = true;
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// Builds the same grey-toggled blocks, at the same positions and in the same order, as
        /// LevelFourteen.
        /// </summary>
        public void LevelSeventeen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.Grey = true;
            b7.GreyToggle = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.Grey = true;
            b8.GreyToggle = true;
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b9 = new Block(Game, _content, -7.47f, 2f, 0f, "Content/Models/RedBlock/", "Red", 45f);//+-+
            b9.Grey = true;
            b9.GreyToggle = true;
            blockArray.Add(b9);
            b9.graphics = graphics;
            Game.Components.Insert(0, b9);
            b9.menu = menu;
            Block b10 = new Block(Game, _content, 7.47f, 2f, 0f, "Content/Models/GreenBlock/", "Green", -45f);//-+-
            b10.Grey = true;
            b10.GreyToggle = true;
            blockArray.Add(b10);
            b10.graphics = graphics;
            Game.Components.Insert(0, b10);
            b10.menu = menu;
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", 135f);//+-+
            b1.State = "regular";
            b1.Grey = true;
            b1.GreyToggle = true;
            b1.graphics = graphics;
            b1.menu = menu;
            Game.Components.Insert(0, b1);
            blockArray.Add(b1);
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", -135f);//-+-
            b2.State = "regular";
            b2.Grey = true;
            b2.GreyToggle = true;
            b2.graphics = graphics;
            b2.menu = menu;
            Game.Components.Insert(0, b2);
            blockArray.Add(b2);
            Block b11 = new Block(Game, _content, -7.47f, -2f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b11.Grey = true;
            b11.GreyToggle = true;
            blockArray.Add(b11);
            b11.graphics = graphics;
            Game.Components.Insert(0, b11);
            b11.menu = menu;
            Block b12 = new Block(Game, _content, 7.47f, -2f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b12.Grey = true;
            b12.GreyToggle = true;
            blockArray.Add(b12);
            b12.graphics = graphics;
            Game.Components.Insert(0, b12);
            b12.menu = menu;
        }
        /// <summary>
        /// Builds nothing and changes no state.
        /// </summary>
        public void LevelNineteen()
        {

        }
        /// <summary>
        /// Builds nothing and changes no state.
        /// </summary>
        public void LevelTwenty()
        {

        }
        /// <summary>
        /// Six faded blocks: LevelNine's four short blocks spread out to x ±5.1, plus long red
        /// blocks above at (-0.2, 7.5) and below at (0.2, -7.5). The two long red blocks get State
        /// "regular", as the blue ones do.
        /// </summary>
        public void LevelTen()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, 5.1f, 2f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//+-+
            b7.State = "regular";
            b7.fadeCountMax = 100;
            b7.faded = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b1 = new Block(Game, _content, -5.1f, -2.1f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b1.faded = true;
            b1.fadeCountMax = 190;
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.1f, -2.1f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b2.faded = true;
            b2.fadeCountMax = 50;
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
            Block b8 = new Block(Game, _content, -5.1f, 2f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b8.State = "regular";
            b8.faded = true;
            b8.fadeCountMax = 260;
            b8.graphics = graphics;
            blockArray.Add(b8);
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            Block b3 = new Block(Game, _content, -0.2f, 7.5f, 0f, "Content/Models/RedBlockLong/", "Red", 0f);//+-+
            b3.isLong = true;
            b3.faded = true;
            b3.fadeCountMax = 300;
            b3.State = "regular";
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b1g = new Block(Game, _content, 0.2f, -7.5f, 0f, "Content/Models/RedBlockLong/", "Red", -180f);//+-+
            b1g.isLong = true;
            b1g.faded = true;
            b1g.fadeCountMax = 100;
            b1g.State = "regular";
            blockArray.Add(b1g);
            b1g.graphics = graphics;
            Game.Components.Insert(0, b1g);
            b1g.menu = menu;
        }
        /// <summary>
        /// Four short faded blocks close to the boss: blue at (±2.1, 2), red at (-2.1, -2.1) and
        /// green at (2.1, -2.1), with fadeCountMax 100, 190, 50 and 260.
        /// </summary>
        public void LevelNine()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, 2.1f, 2f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//+-+
            b7.State = "regular";
            b7.fadeCountMax = 100;
            b7.faded = true;
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b1 = new Block(Game, _content, -2.1f, -2.1f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            b1.faded = true;
            b1.fadeCountMax = 190;
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 2.1f, -2.1f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            b2.faded = true;
            b2.fadeCountMax = 50;
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
            Block b8 = new Block(Game, _content, -2.1f, 2f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b8.State = "regular";
            b8.faded = true;
            b8.fadeCountMax = 260;
            b8.graphics = graphics;
            blockArray.Add(b8);
            b8.menu = menu;
            Game.Components.Insert(0, b8);
        }
        /// <summary>
        /// LevelOne's placement with fading added, using fadeCountMax 100, 190, 50 and 260.
        /// </summary>
        public void LevelEight()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 4f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.fadeCountMax = 100;
            b6.isLong = true;
            b6.faded = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -2.47f, -0.55f, 0f, "Content/Models/RedBlock/", "Red", 90f);//+-+
            b3.faded = true;
            b3.fadeCountMax = 190;
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 2.47f, -0.6f, 0f, "Content/Models/GreenBlock/", "Green", -90f);//-+-
            b4.faded = true;
            b4.fadeCountMax = 50;
            blockArray.Add(b4);
            b4.graphics = graphics;
            // This block is appended to the end of Game.Components with Add; the other blocks in
            // this method are inserted at index 0.
            Game.Components.Add(b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -5.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.faded = true;
            b5.fadeCountMax = 260;
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// Eight unfaded blocks: LevelFive's long blocks with red and green moved out to x ±8.47,
        /// plus LevelThree's four short corner blocks. The reset fields are assigned a second time
        /// halfway through, with the same values.
        /// </summary>
        public void LevelSeven()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -8.47f, -0.55f, 0f, "Content/Models/RedBlockLong/", "Red", 90f);//+-+
            b3.isLong = true;
            b3.State = "regular";
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 8.47f, -0.6f, 0f, "Content/Models/GreenBlockLong/", "Green", -90f);//-+-
            b4.isLong = true;
            b4.State = "regular";
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// Six blocks: the long blue pair above and below, plus LevelThree's four short corner
        /// blocks. As in LevelSeven, the reset assignments are repeated with the same values.
        /// </summary>
        public void LevelSix()
        {

            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// Four long blocks around the boss: blue above at y 7 and below at y -8.15, red at x -6.47
        /// and green at x 6.47.
        /// </summary>
        public void LevelFive()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -6.47f, -0.55f, 0f, "Content/Models/RedBlockLong/", "Red", 90f);//+-+
            b3.isLong = true;
            b3.State = "regular";
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 6.47f, -0.6f, 0f, "Content/Models/GreenBlockLong/", "Green", -90f);//-+-
            b4.isLong = true;
            b4.State = "regular";
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// Four short blocks at the corners (±5.2, ±10): blue on top, red lower left and green
        /// lower right.
        /// </summary>
        public void LevelThree()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b1 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;


        }
        /// <summary>
        /// Eight short blocks: blue at the four corners (±5.2, ±10), red at (-7.47, ±2) and green
        /// at (7.47, ±2).
        /// </summary>
        public void LevelFour()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b7 = new Block(Game, _content, -5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", 45f);//-+
            b7.State = "regular";
            b7.graphics = graphics;
            b7.menu = menu;
            Game.Components.Insert(0, b7);
            blockArray.Add(b7);
            Block b8 = new Block(Game, _content, 5.2f, 10f, 0f, "Content/Models/BlueBlock/", "Blue", -45f);//-+
            b8.State = "regular";
            b8.graphics = graphics;
            b8.menu = menu;
            Game.Components.Insert(0, b8);
            blockArray.Add(b8);
            Block b3 = new Block(Game, _content, -7.47f, 2f, 0f, "Content/Models/RedBlock/", "Red", 45f);//+-+
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 7.47f, 2f, 0f, "Content/Models/GreenBlock/", "Green", -45f);//-+-
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, -5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", 135f);//+-+
            b5.State = "regular";
            b5.graphics = graphics;
            b5.menu = menu;
            Game.Components.Insert(0, b5);
            blockArray.Add(b5);
            Block b6 = new Block(Game, _content, 5.2f, -10f, 0f, "Content/Models/BlueBlock/", "Blue", -135f);//-+-
            b6.State = "regular";
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b1 = new Block(Game, _content, -7.47f, -2f, 0f, "Content/Models/RedBlock/", "Red", 135f);//+-+
            blockArray.Add(b1);
            b1.graphics = graphics;
            Game.Components.Insert(0, b1);
            b1.menu = menu;
            Block b2 = new Block(Game, _content, 7.47f, -2f, 0f, "Content/Models/GreenBlock/", "Green", -135f);//-+-
            blockArray.Add(b2);
            b2.graphics = graphics;
            Game.Components.Insert(0, b2);
            b2.menu = menu;
        }
        /// <summary>
        /// A wider form of LevelOne: long blue blocks at y 7 and y -8.15, with short red and green
        /// blocks at x -6.47 and 6.47.
        /// </summary>
        public void LevelTwo()
        {

            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 7f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -6.47f, -0.55f, 0f, "Content/Models/RedBlock/", "Red", 90f);//+-+
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 6.47f, -0.6f, 0f, "Content/Models/GreenBlock/", "Green", -90f);//-+-
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -8.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// First layout: long blue blocks above at y 4 and below at y -5.15, short red at x -2.47
        /// and short green at x 2.47. Only the blue blocks get State "regular".
        /// </summary>
        public void LevelOne()
        {
            hp = 300f;
            deadCount = 200;
            State = "still";
            levelSet = true;
            levelCountDown = 300;
            Block b6 = new Block(Game, _content, -0.2f, 4f, 0f, "Content/Models/BlueBlockLong/", "Blue", 0f);//+-+
            b6.State = "regular";
            b6.isLong = true;
            b6.graphics = graphics;
            b6.menu = menu;
            Game.Components.Insert(0, b6);
            blockArray.Add(b6);
            Block b3 = new Block(Game, _content, -2.47f, -0.55f, 0f, "Content/Models/RedBlock/", "Red", 90f);//+-+
            blockArray.Add(b3);
            b3.graphics = graphics;
            Game.Components.Insert(0, b3);
            b3.menu = menu;
            Block b4 = new Block(Game, _content, 2.47f, -0.6f, 0f, "Content/Models/GreenBlock/", "Green", -90f);//-+-
            blockArray.Add(b4);
            b4.graphics = graphics;
            Game.Components.Insert(0, b4);
            b4.menu = menu;
            Block b5 = new Block(Game, _content, 0.25f, -5.15f, 0f, "Content/Models/BlueBlockLong/", "Blue", -180f);//-+
            b5.State = "regular";
            b5.isLong = true;
            b5.graphics = graphics;
            blockArray.Add(b5);
            b5.menu = menu;
            Game.Components.Insert(0, b5);
        }
        /// <summary>
        /// Creates the sprite batch from graphics, so graphics must already be set. Loads the
        /// health meter, the level and go captions, the ten digit textures and the 25 blue ring
        /// frames, then fills blue in frame order 01 to 25. Everything loads regardless of
        /// loadAllContent, which is only passed to the base method.
        /// </summary>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            bh = _content.Load<Texture2D>("Content/Models/BossHealth/HealthMeter");
            go = _content.Load<Texture2D>("Content/Models/Levels/Go");
            level = _content.Load<Texture2D>("Content/Models/Levels/Level");
            zero = _content.Load<Texture2D>("Content/Models/Levels/0");
            one = _content.Load<Texture2D>("Content/Models/Levels/1");
            two = _content.Load<Texture2D>("Content/Models/Levels/2");
            three = _content.Load<Texture2D>("Content/Models/Levels/3");
            four = _content.Load<Texture2D>("Content/Models/Levels/4");
            five = _content.Load<Texture2D>("Content/Models/Levels/5");
            six = _content.Load<Texture2D>("Content/Models/Levels/6");
            seven = _content.Load<Texture2D>("Content/Models/Levels/7");
            eight = _content.Load<Texture2D>("Content/Models/Levels/8");
            nine = _content.Load<Texture2D>("Content/Models/Levels/9");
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
        /// <summary>
        /// Each update runs, in order: layout building, then either the dead check or normal play,
        /// then missile steering, cleanup of every tracked list, and finally the two timer ticks.
        /// Cleanup reads State after this update has set it, so "dead" set at the top clears
        /// everything before the next update rebuilds the level.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (canPlay)
            {
                #region Level Creation
                // Levels 14 to 17 map to LevelSixteen, LevelSeventeen, LevelFourteen and
                // LevelFifteen, in that order, not to the methods with matching names. Values
                // outside 1 to 17 build nothing.
                if (!levelSet)
                {
                    if (levelNumber == 1)
                    {
                        LevelOne();
                    }
                    else if (levelNumber == 2)
                    {
                        LevelTwo();
                    }
                    else if (levelNumber == 3)
                    {
                        LevelThree();
                    }
                    else if (levelNumber == 4)
                    {
                        LevelFour();
                    }
                    else if (levelNumber == 5)
                    {
                        LevelFive();
                    }
                    else if (levelNumber == 6)
                    {
                        LevelSix();
                    }
                    else if (levelNumber == 7)
                    {
                        LevelSeven();
                    }
                    else if (levelNumber == 8)
                    {
                        LevelEight();
                    }
                    else if (levelNumber == 9)
                    {
                        LevelNine();
                    }
                    else if (levelNumber == 10)
                    {
                        LevelTen();
                    }
                    else if (levelNumber == 11)
                    {
                        LevelEleven();
                    }
                    else if (levelNumber == 12)
                    {
                        LevelTwelve();
                    }
                    else if (levelNumber == 13)
                    {
                        LevelThirteen();
                    }
                    else if (levelNumber == 14)
                    {
                        LevelSixteen();
                    }
                    else if (levelNumber == 15)
                    {
                        LevelSeventeen();
                    }
                    else if (levelNumber == 16)
                    {
                        LevelFourteen();
                    }
                    else if (levelNumber == 17)
                    {
                        LevelFifteen();
                    }
                }
                #endregion
                // hp must be exactly 0 to count here. Clearing levelSet makes the next update
                // build the level for levelNumber again. Within this update, every cleanup loop
                // below sees "dead" and removes all blocks, projectiles, missiles and effects.
                if (hp == 0 || blockArray.Count == 0)
                {
                    State = "dead";
                    levelSet = false;
                }
                #region Normal Method
                else if (pF.lives != 0 && !menu.atMenu && menu.gameStart && levelCountDown <= 0)
                {
                    #region RandomNumbers
                    // Random.Next(3) returns 0, 1 or 2, mapped to red, blue and green
                    // respectively. Setting 150 here, then the decrement at the end of Update,
                    // leaves 149 after this update, so the counter reads 0 at the top again 150
                    // updates later. If 0 is reached outside normal play, it wraps to 90 instead.
                    if (randomGenTime == 0)
                    {
                        System.Random random = new System.Random();
                        int randomColor = random.Next(3);
                        if (randomColor == 0) color = "r";
                        else if (randomColor == 2) color = "g";
                        else color = "b";
                        randomGenTime = 150;
                    }
                    #endregion
                    #region Triangle Set
                    // The triangle's corners are altposition, the point straight below it at y =
                    // -24, and the boss position. getAngleA's result is treated as radians, since
                    // it goes through ToDegrees before being compared with rotation.Z.
                    Triangle tri = new Triangle(new Coordinate(entity.altposition.X, entity.altposition.Y), new Coordinate(entity.altposition.X, -24f), new Coordinate(entity.position.X, entity.position.Y));
                    float AngleA = tri.getAngleA();
                    #endregion
                    // Aiming uses the State left by the previous update. A block in the line of
                    // fire sets "still", which skips turning and firing on the next update. Every
                    // layout also starts in "still", so the first update of a level never fires.
                    if (!State.Equals("still"))
                    {
                        // This test is false only when AngleA is NaN, so a degenerate triangle
                        // leaves the boss unturned and unfiring.
                        if (AngleA >= 0 || AngleA <= 0)
                        {
                            // The wanted angle is -AngleA in degrees on this side and +AngleA on
                            // the other, so the two sides mirror each other across the vertical
                            // through altposition. turnDegrees is that wanted angle minus the
                            // current rotation.Z. An X exactly equal to altposition's falls into
                            // this branch.
                            if (entity.position.X <= entity.altposition.X)
                            {
                                turnDegrees = -MathHelper.ToDegrees(AngleA) - entity.rotation.Z;
                                entity.rotate(0f, 0f, turnDegrees);
                            }
                            else if (entity.position.X >= entity.altposition.X)
                            {
                                // An already matching rotation needs no turn.
                                if (MathHelper.ToDegrees(AngleA) == entity.rotation.Z)
                                {
                                }
                                else
                                {
                                    turnDegrees = MathHelper.ToDegrees(AngleA) - entity.rotation.Z;
                                    entity.rotate(0f, 0f, turnDegrees);
                                }
                            }
                            #region Shooting
                            if (shotTime == 0)
                            {
                                BProjectile p;
                                // The boss colour letter picks the projectile colour name, with
                                // anything other than "r" or "g" giving blue. Every boss shot is
                                // created with the same fixed arguments 0, 0.5 and 0.
                                if (color == "r") p = new BProjectile(base.Game, _content, 0f, 0.5f, 0f, "Red");
                                else if (color == "g") p = new BProjectile(base.Game, _content, 0f, 0.5f, 0f, "Green");
                                else p = new BProjectile(base.Game, _content, 0f, 0.5f, 0f, "Blue");
                                p.entity.rotate(0f, 0f, entity.rotation.Z);
                                // The step follows the boss's rotation.Z: 0 degrees moves along +Y
                                // and 90 degrees along -X. For example, at 90 degrees xMove is
                                // -speed and yMove is about 0.
                                p.xMove = (float)Math.Sin(MathHelper.ToRadians(entity.rotation.Z)) * p.speed * -1;
                                p.yMove = (float)Math.Cos(MathHelper.ToRadians(entity.rotation.Z)) * p.speed;
                                bProjectileArray.Add(p);
                                Game.Components.Add(p);
                                soundList.Add("bossfire");
                            }
                            #endregion
                        }
                    }
                    // Reset to "looking" before the block scan. Any block whose span covers the
                    // target sets it back to "still" for this update, which also selects the still
                    // model in Draw.
                    State = "looking";
                    foreach (Block block in blockArray)
                    {
                        #region switch colors
                        // Grey-toggled blocks show colour only while they match the boss colour
                        // and are grey otherwise. The local color shadows the field, hence
                        // this.color. Grey also decides whether the block's shot is grey.
                        if (block.GreyToggle)
                        {
                            string color;
                            if (this.color == "r") color = "Red";
                            else if (this.color == "g") color = "Green";
                            else color = "Blue";
                            if (block.color.Equals(color))
                            {
                                block.Grey = false;
                            }
                            else block.Grey = true;
                        }
                        #endregion
                        // Faded blocks take part only while fadeLevel is above fadeLow. At or
                        // below it they neither count down nor fire, and their animationTime keeps
                        // its value.
                        if (!block.faded || (block.faded && block.fadeLevel > block.fadeLow))
                        {
                            #region Blocks Missiles
                            #region Up
                            // A block is classed by the side of the origin on which both collision
                            // corners OC and OD lie: below (Y < 0) here, then above, left and
                            // right. A block whose corners straddle both axes matches no branch
                            // and never fires. The target must lie on the same side, or the
                            // block's counter is left untouched.
                            if (block.entity.collision.OC.Y < 0f && block.entity.collision.OD.Y < 0f)
                            {
                                if (entity.altposition.Y <= 0f)
                                {
                                    // Each triangle has the boss position as its middle corner and
                                    // is compared through getAngleB. The target counts as covered
                                    // when the OC–boss–OD angle exceeds both the
                                    // OC–boss–altposition and OD–boss–altposition angles. While
                                    // covered, the block counts down and holds the boss "still";
                                    // otherwise its counter resets to 27.
                                    if (new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB() && new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB())
                                    {
                                        // Counting from 27 down to 0 takes 27 covered updates. The
                                        // fire check below then runs in that same update.
                                        if (block.animationTime != 0)
                                            block.animationTime--;
                                        State = "still";
                                    }
                                    else block.animationTime = 27;
                                }
                            }
                            #endregion
                            #region Down
                            else if (block.entity.collision.OC.Y > 0f && block.entity.collision.OD.Y > 0f)
                            {
                                // Same wedge test for blocks above the origin, with the target
                                // required at Y ≥ 0.
                                if (entity.altposition.Y >= 0f)
                                {
                                    if (new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB() && new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB())
                                    {
                                        if (block.animationTime != 0)
                                            block.animationTime--;
                                        State = "still";
                                    }
                                    else block.animationTime = 27;
                                }
                            }
                            #endregion
                            #region Left
                            else if (block.entity.collision.OC.X < 0f && block.entity.collision.OD.X < 0f)
                            {
                                // Same wedge test for blocks left of the origin, with the target
                                // required at X ≤ 0.
                                if (entity.altposition.X <= 0f)
                                {
                                    if (new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB() && new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB())
                                    {
                                        if (block.animationTime != 0)
                                            block.animationTime--;
                                        State = "still";
                                    }
                                    else block.animationTime = 27;
                                }
                            }
                            #endregion
                            #region Right
                            else if (block.entity.collision.OC.X > 0f && block.entity.collision.OD.X > 0f)
                            {
                                // Same wedge test for blocks right of the origin, with the target
                                // required at X ≥ 0.
                                if (entity.altposition.X >= 0f)
                                {
                                    if (new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB() && new Triangle(new Coordinate(block.entity.collision.OC.X, block.entity.collision.OC.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y)).getAngleB() > new Triangle(new Coordinate(block.entity.collision.OD.X, block.entity.collision.OD.Y), new Coordinate(entity.position.X, entity.position.Y), new Coordinate(entity.altposition.X, entity.altposition.Y)).getAngleB())
                                    {
                                        if (block.animationTime != 0)
                                            block.animationTime--;
                                        State = "still";
                                    }
                                    else block.animationTime = 27;
                                }
                            }
                            #endregion
                            // A block fires when its counter is 0. Long blocks pass the
                            // long-projectile flag, and grey blocks fire "Grey" instead of their
                            // own colour. The reset to 27 means a block that stays in line fires
                            // every 27 updates.
                            if (block.animationTime == 0)
                            {
                                BlockProjectile bP;
                                if (block.isLong)
                                {
                                    if (block.Grey)
                                        bP = new BlockProjectile(Game, _content, block.entity.position.X, block.entity.position.Y, block.entity.position.Z, "Grey", true);
                                    else
                                        bP = new BlockProjectile(Game, _content, block.entity.position.X, block.entity.position.Y, block.entity.position.Z, block.color, true);
                                }
                                else
                                {
                                    if (block.Grey)
                                        bP = new BlockProjectile(Game, _content, block.entity.position.X, block.entity.position.Y, block.entity.position.Z, "Grey");
                                    else
                                        bP = new BlockProjectile(Game, _content, block.entity.position.X, block.entity.position.Y, block.entity.position.Z, block.color);
                                }
                                Game.Components.Add(bP);
                                blockPArray.Add(bP);
                                // The projectile is rotated to the block's rotation.Z first, so
                                // the sine and cosine step below sends it along the block's
                                // facing.
                                bP.entity.rotate(0f, 0f, block.entity.rotation.Z);
                                bP.xMove = (float)Math.Sin(MathHelper.ToRadians(bP.entity.rotation.Z)) * bP.speed * -1;
                                bP.yMove = (float)Math.Cos(MathHelper.ToRadians(bP.entity.rotation.Z)) * bP.speed;
                                // Queued once for each block shot.
                                soundList.Add("boxfire");
                                block.animationTime = 27;
                            }
                            #endregion
                        }
                    }
                }
                #endregion
                #region Boss Shooting
                // Runs on every update while canPlay holds, whether or not normal play is active.
                // Each missile uses the boss's aiming triangle with itself in place of the boss
                // and turns 2 degrees per update toward the wanted angle. A gap beyond ±300
                // degrees is applied in a single step: a wanted -170 against rotation.Z 175 gives
                // -345.
                for (int z = 0; z < eMissileArray.Count; z++)
                {
                    #region Triangle Set
                    Triangle tri = new Triangle(new Coordinate(entity.altposition.X, entity.altposition.Y), new Coordinate(entity.altposition.X, -24f), new Coordinate(eMissileArray[z].entity.position.X, eMissileArray[z].entity.position.Y));
                    float AngleA = tri.getAngleA();
                    #endregion
                    // When AngleA is 0 or NaN, the missile does not turn.
                    if (AngleA > 0 || AngleA < 0)
                    {
                        // Unlike the boss aim, a missile whose X exactly equals altposition's
                        // matches neither branch and keeps its heading.
                        if (eMissileArray[z].entity.position.X < entity.altposition.X)
                        {
                            turnDegrees = -MathHelper.ToDegrees(AngleA) - eMissileArray[z].entity.rotation.Z;
                            if (turnDegrees > 300f || turnDegrees < -300f)
                                eMissileArray[z].entity.rotate(0f, 0f, turnDegrees);
                            else if (turnDegrees > 0f) eMissileArray[z].entity.rotate(0f, 0f, 2f);
                            else if (turnDegrees < 0f) eMissileArray[z].entity.rotate(0f, 0f, -2f);
                        }
                        else if (eMissileArray[z].entity.position.X > entity.altposition.X)
                        {
                            if (MathHelper.ToDegrees(AngleA) == eMissileArray[z].entity.rotation.Z)
                            {
                            }
                            else
                            {
                                turnDegrees = MathHelper.ToDegrees(AngleA) - eMissileArray[z].entity.rotation.Z;
                                if (turnDegrees > 300f || turnDegrees < -300f)
                                    eMissileArray[z].entity.rotate(0f, 0f, turnDegrees);
                                else if (turnDegrees > 0f) eMissileArray[z].entity.rotate(0f, 0f, 2f);
                                else if (turnDegrees < 0f) eMissileArray[z].entity.rotate(0f, 0f, -2f);
                            }
                        }
                    }
                    // The missile then moves one step along its rotation.Z at its own speed, using
                    // the same sine and cosine split as the shots. This happens even when no turn
                    // was made.
                    xMove = (float)Math.Sin(MathHelper.ToRadians(eMissileArray[z].entity.rotation.Z)) * eMissileArray[z].speed * -1;
                    yMove = (float)Math.Cos(MathHelper.ToRadians(eMissileArray[z].entity.rotation.Z)) * eMissileArray[z].speed;
                    eMissileArray[z].entity.move(xMove, yMove, 0f);
                }
            #endregion
                #region EMissile Garbage
                // Cleanup loops run from the end so that RemoveAt does not shift items not yet
                // visited. Each removed item also leaves Game.Components, so it stops updating and
                // drawing. Missiles go when flagged as garbage, when the boss is dead or when the
                // player has no lives.
                for (int i = eMissileArray.Count - 1; i >= 0; i--)
                {
                    if (eMissileArray[i].amIGarbage || State.Equals("dead") || pF.lives == 0)
                    {
                        Game.Components.Remove(eMissileArray[i]);
                        eMissileArray.RemoveAt(i);
                    }
                }
                #endregion
                #region BProjectile Garbage
                for (int i = bProjectileArray.Count - 1; i >= 0; i--)
                {
                    if (bProjectileArray[i].amIGarbage || State.Equals("dead") || pF.lives == 0)
                    {
                        Game.Components.Remove(bProjectileArray[i]);
                        bProjectileArray.RemoveAt(i);
                        // The death sound is queued when the boss is dead and the last boss
                        // projectile has just been removed. A death with no boss projectiles in
                        // flight queues no sound.
                        if (State.Equals("dead") && bProjectileArray.Count <= 0)
                            soundList.Add("bossdead");
                    }
                }
                #endregion
                #region Beffect Garbage
                for (int i = bEffectArray.Count - 1; i >= 0; i--)
                {
                    if (bEffectArray[i].amIGarbage || State.Equals("dead") || pF.lives == 0)
                    {
                        Game.Components.Remove(bEffectArray[i]);
                        bEffectArray.RemoveAt(i);
                    }
                }
                #endregion
                #region BlockProjectile Garbage
                // Block projectiles survive the player's last life; they are removed only when
                // flagged as garbage or when the boss is dead.
                for (int i = blockPArray.Count - 1; i >= 0; i--)
                {
                    if (blockPArray[i].amIGarbage || State.Equals("dead"))
                    {
                        Game.Components.Remove(blockPArray[i]);
                        blockPArray.RemoveAt(i);
                    }
                }
                #endregion
                #region Block Garbage
                // A removed block matching the boss colour launches an enemy missile from its
                // position and facing, unless it is the last block or the boss is dead. The clear
                // bonus comes whenever the list empties, including the sweep after a death: hp
                // reaching 0 with three blocks left removes all three and still adds the bonus.
                for (int i = blockArray.Count - 1; i >= 0; i--)
                {
                    if (blockArray[i].amIGarbage || State.Equals("dead"))
                    {
                        string color;
                        if (this.color == "r") color = "Red";
                        else if (this.color == "g") color = "Green";
                        else color = "Blue";
                        if ((blockArray.Count != 1 && blockArray[i].color.Equals(color)) && !State.Equals("dead"))
                        {
                            // The missile takes the block's position and rotation.Z, and is given
                            // the block's colour just after construction.
                            eMissileArray.Add(new EMissile(base.Game, _content, blockArray[i].entity.position.X, blockArray[i].entity.position.Y, blockArray[i].entity.position.Z, blockArray[i].entity.rotation.Z));
                            eMissileArray[eMissileArray.Count - 1].color = blockArray[i].color;
                            Game.Components.Add(eMissileArray[eMissileArray.Count - 1]);
                        }
                        Game.Components.Remove(blockArray[i]);
                        blockArray.RemoveAt(i);
                        // The empty list is seen on the next update, which then marks the boss
                        // dead and rebuilds the level one update later.
                        if (blockArray.Count == 0)
                        {
                            // Three separate player counters, score_n, bombScore and lifeScore,
                            // are each raised by 1000.
                            pF.score_n += 1000;
                            pF.bombScore += 1000;
                            pF.lifeScore += 1000;
                            explosionList.Add(new Vector2(entity.position.X, entity.position.Y));
                        }
                    }
                }
                #endregion
                // Both timers tick once per update while canPlay holds, inside or outside normal
                // play, and wrap when they pass below zero: shotTime to 11 and randomGenTime to
                // 90.
                shotTime--;
                randomGenTime--;
                if (shotTime < 0) shotTime = 11;
                if (randomGenTime < 0) randomGenTime = 90;
            }
            base.Update(gameTime);
        }
        #region GetBoundingBox
        /// <summary>
        /// Assumes every mesh stores VertexPositionNormalTexture vertices: the vertex count is the
        /// buffer size divided by that vertex size. Each position is moved by its mesh's parent
        /// bone transform. Per-mesh boxes are merged, with the first mesh seeding the result, and a
        /// model with no meshes returns a newly constructed box.
        /// </summary>
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            RGBoundingBox combined = new RGBoundingBox();
            for (int index = 0; index < model.Meshes.Count; ++index)
            {
                ModelMesh mesh = model.Meshes[index];
                VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexData);
                Vector3[] positions = new Vector3[vertexData.Length];
                for (int vertexIndex = 0; vertexIndex < positions.Length; ++vertexIndex)
                    positions[vertexIndex] = Vector3.Transform(vertexData[vertexIndex].Position, BoneTransforms[mesh.ParentBone.Index]);
                // CreateFromPoints and CreateMerged are called on fresh RGBoundingBox instances,
                // and their returned boxes are kept.
                RGBoundingBox partBox = new RGBoundingBox().CreateFromPoints(positions);
                if (index == 0)
                    combined = partBox;
                else
                    combined = new RGBoundingBox().CreateMerged(combined, partBox);
            }
            return combined;
        }
#endregion
        #region GetBoundingSphere
        /// <summary>
        /// Uses the same vertex read and bone transform as GetBoundingBox, but builds and merges
        /// spheres with XNA's BoundingSphere helpers. With no meshes the result is the default
        /// sphere, centred at the origin with radius 0.
        /// </summary>
        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere combined = new BoundingSphere();
            for (int index = 0; index < model.Meshes.Count; ++index)
            {
                ModelMesh mesh = model.Meshes[index];
                VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexData);
                Vector3[] positions = new Vector3[vertexData.Length];
                for (int vertexIndex = 0; vertexIndex < positions.Length; ++vertexIndex)
                    positions[vertexIndex] = Vector3.Transform(vertexData[vertexIndex].Position, BoneTransforms[mesh.ParentBone.Index]);
                BoundingSphere partSphere = BoundingSphere.CreateFromPoints(positions);
                if (index == 0)
                    combined = partSphere;
                else
                    combined = BoundingSphere.CreateMerged(combined, partSphere);
            }
            return combined;
        }
#endregion
        /// <summary>
        /// The sprite batch is begun in Immediate mode with SaveState, so the device state is
        /// restored at End. The 3D model is drawn between Begin and End, before the health bar.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!menu.atMenu)
            {
                #region Begin
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                #endregion
                #region Drawing
                #region Model Drawing
                // The dead model is looked up by State alone, the others by State plus the colour
                // letter; for example, "looking" and "g" give "lookingg".
                if (State.Equals("dead"))
                {
                    Model model = entity.getModelContainer(State).model;
                    Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;
                    // The model's root transform is swapped for the container's newTransforms only
                    // while absolute bone transforms are copied, then put back, so the Model
                    // object's root is left as it was.
                    Matrix transform = model.Root.Transform;
                    model.Root.Transform = entity.getModelContainer(State).newTransforms;
                    model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                    model.Root.Transform = transform;
                    #region Drawing
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            // Each effect gets its mesh's bone transform and the active camera's
                            // view and projection before the mesh draws.
                            effect.World = boneTransforms[mesh.ParentBone.Index];
                            effect.View = Camera.ActiveCamera.View;
                            effect.Projection = Camera.ActiveCamera.Projection;
                        }
                        mesh.Draw();
                    }
                    #endregion
                }
                else
                {
                    Model model = entity.getModelContainer(State + color).model;
                    Matrix[] boneTransforms = entity.getModelContainer(State + color).boneTransforms;
                    Matrix transform = model.Root.Transform;
                    model.Root.Transform = entity.getModelContainer(State + color).newTransforms;
                    model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                    model.Root.Transform = transform;
                    #region Drawing
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.World = boneTransforms[mesh.ParentBone.Index];
                            effect.View = Camera.ActiveCamera.View;
                            effect.Projection = Camera.ActiveCamera.Projection;
                        }
                        mesh.Draw();
                    }
                    #endregion
                }
                #endregion
                #region HP
                // The bar anchor maps world position to pixels. At 640x480, a boss at (0, 0) lands
                // at (320, 240). At 1280x720 the raw spot (640, 360) is divided by 2 and 1.5, and
                // at 1920x1080 the spot (960, 540) is divided by 3 and 2.25, both again giving
                // (320, 240). Other window heights draw no bar.
                if (collisionTime > 0)
                {
                    float xSpot = (entity.position.X + xbounds) / (xbounds * 2) * Game.Window.ClientBounds.Width;
                    float ySpot = Game.Window.ClientBounds.Height - (entity.position.Y + ybounds) / (ybounds * 2) * Game.Window.ClientBounds.Height;
                    if (Game.Window.ClientBounds.Height == 480)
                    {
                        // Bar length is bh.Width / 8 (integer division) scaled by hp / maxHP and
                        // truncated. A 400-pixel texture at hp 150 of 300 gives 50 × 0.5 = 25
                        // pixels, drawn 3 pixels tall.
                        spriteBatch.Draw(bh, new Vector2(xSpot, ySpot), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                    else if (Game.Window.ClientBounds.Height == 720)
                    {
                        spriteBatch.Draw(bh, new Vector2(xSpot / 2, ySpot / 1.5f), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                    else if (Game.Window.ClientBounds.Height == 1080)
                    {
                        spriteBatch.Draw(bh, new Vector2(xSpot / 3, ySpot / 2.25f), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                }
                #endregion
                // This countdown sits inside the menu check, so it runs only while the menu is
                // closed.
                if (collisionTime > 0)
                collisionTime--;
                #endregion
                #region End
                // Closes the batch opened above; SaveState restores the device state here.
                spriteBatch.End();
                #endregion
            }
            base.Draw(gameTime);
        }
    }
}
