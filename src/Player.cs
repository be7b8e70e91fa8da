/*
 * Drives the player's ship as a drawable game component. Update reads keyboard and gamepad input
 * to move, aim, fire and launch bombs, and also runs the level-start countdown whose state lives
 * on boss. Draw renders the ship, the bomb and score HUD, and full-screen messages. Spawned
 * bullets, bomb missiles and life icons are added to Game.Components so they update and draw
 * themselves; this class tracks them in lists and removes bullets and missiles once they flag
 * amIGarbage, and life icons once the list outgrows lives. menu, boss, graphics, soundList and
 * collisionDetector are public fields read here but never set here, so they must be assigned
 * before the game loop starts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Obmetra
{
    /// <summary>
    /// Holds one ship Entity plus the HUD counters (score, lives, bombs) and the shared list of
    /// queued sound names that other code reads.
    /// </summary>
    public class Player : DrawableGameComponent
    {
        public int diedCount = 0;
        /// <summary>
        /// When canPlay is false, Update skips everything except the base call, and Draw shows a
        /// trial-over image chosen by diedCount.
        /// </summary>
        public bool canPlay = true;
        ContentManager _content;
        public Game game;
        public PlayerIndex PIN;
        public CollisionServer collisionDetector;
        public Menu menu;
        /// <summary>
        /// The ship entity; playerState is the key Draw passes to its getModelContainer to pick
        /// which model to render.
        /// </summary>
        public Entity player;
        public BossOne boss;
        /// <summary>
        /// Each object in these lists is also registered in Game.Components, so removing it from a
        /// list alone would leave it running; Update removes it from both.
        /// </summary>
        public List<Bullet> bullets = new List<Bullet>();
        public List<PlayerHealth> livesList = new List<PlayerHealth>();
        public List<PMissile> pMissileList = new List<PMissile>();

        /// <summary>
        /// Sound cue names such as pfire, bombfire, 123go and levelstart are appended here instead
        /// of being played directly; the list is not created in this class.
        /// </summary>
        public List<string> soundList;
        public List<Vector2> explosionList;

        public int trialCountDown = 200;

        float p = .001f;
        float shotCounter = 0;
        /// <summary>
        /// Set to still on any movement and overwritten with right1 or left1 when the aiming step
        /// turns the ship in the same frame.
        /// </summary>
        string playerState = "still";
        /// <summary>
        /// Ping-pongs between 1 and 5, one step per frame during play, with reverse holding the
        /// direction.
        /// </summary>
        int animationTime = 1;
        bool reverse = false;

        /// <summary>
        /// score_n is the number drawScore renders; bombScore and lifeScore are separate
        /// accumulators that Update converts into one extra bomb per 2000 and one extra life per
        /// 5000 points.
        /// </summary>
        public int score_n = 0;
        public int bombScore = 0;
        public int lives = 3;
        public int lifeScore = 0;
        public int bombs = 3;
        public int levelsWon = 0;

        public Texture2D youWin;
        public Texture2D bh, ch, bombText, gameover, trialover, trialover2;
        public Texture2D zero, one, two, three, four, five, six, seven, eight, nine;

        public SpriteBatch spriteBatch;
        public Matrix SpriteScale;
        Matrix _forksTransform;

        public GraphicsDeviceManager graphics;

        /// <summary>
        /// xbounds and ybounds are the world half-width and half-height mapped onto the window by
        /// every screen-space draw; xpbounds and ypbounds are the limits checked before moving the
        /// ship.
        /// </summary>
        public float xbounds = 30f, ybounds = 23f, xpbounds = 23, ypbounds = 17;

        /// <summary>
        /// invincibleCount is decremented once per Draw call while invincible is set, and when it
        /// reaches zero Draw clears both invincible and blink.
        /// </summary>
        public int deadCount = 90;
        public int invincibleMax = 190;
        public int invincibleCount = 0;
        public bool invincible = false;

        /// <summary>
        /// blinkCount runs between 0 and blinkMax while invincible; blink says whether the ship is
        /// hidden this frame.
        /// </summary>
        public int blinkMax = 10;
        public int blinkCount = 0;
        public bool blink = false;

        /// <summary>
        /// livesPos is the world X of the newest life icon, kept in step with livesList; bombsPos
        /// is the world X the bomb row starts from.
        /// </summary>
        public float livesPos = -24f;
        public float bombsPos = -27f;

        /// <summary>
        /// Loads the visible ship and a separate collision model, takes the ship's box and sphere
        /// from the collision model, then places the ship at (0, -15, 0).
        /// </summary>
        public Player(Game game, ContentManager content)
            : base(game)
        {
            this.game = game;
            this._content = content;

            ModelLoader shipLoader = new ModelLoader("Content/Models/Player/");
            player = shipLoader.CreateEntity("Player", _content);

            ModelLoader collisionLoader = new ModelLoader("Content/Models/PlayerCollisionModel/");
            Entity collisionModel = collisionLoader.CreateEntity("PlayerCollisionModel", _content);
            // Only the first container is read because of the break; if the collision model has
            // none, the ship keeps the collision values Entity starts with.
            foreach (ModelContainer item in collisionModel.modelContainerArray)
            {
                // The box and sphere are computed from the collision model's meshes and bone
                // transforms, not from the visible ship model.
                player.collision = GetBoundingBox(ref item.boneTransforms, item.model);
                player.sphereCollision = GetBoundingSphere(ref item.boneTransforms, item.model);
                break;
            }
            player.set(0f, -15f, 0f);
        }

        /// <summary>
        /// Creates the three starting life icons, the SpriteBatch and every HUD texture; graphics
        /// must already be set because the SpriteBatch is built on its device.
        /// </summary>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            // Icons go at world Y 17, 2 units apart: -24, then -22, then -20.
            livesList.Add(new PlayerHealth(base.Game, _content, livesPos, 17f, 0));
            base.Game.Components.Add(livesList[livesList.Count - 1]);
            livesPos += 2;
            livesList[livesList.Count - 1].menu = menu;

            livesList.Add(new PlayerHealth(base.Game, _content, livesPos, 17f, 0));
            base.Game.Components.Add(livesList[livesList.Count - 1]);
            livesPos += 2;
            livesList[livesList.Count - 1].menu = menu;

            // The third icon does not advance livesPos, so it ends at -20, the last icon's X,
            // which is what the add and remove steps in Update expect.
            livesList.Add(new PlayerHealth(base.Game, _content, livesPos, 17f, 0));
            base.Game.Components.Add(livesList[livesList.Count - 1]);
            livesList[livesList.Count - 1].menu = menu;
            
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            gameover = this._content.Load<Texture2D>("Content/Models/Score/GameOver");
            trialover = this._content.Load<Texture2D>("Content/Models/Score/TrialOver");
            trialover2 = this._content.Load<Texture2D>("Content/Models/Score/TrialOver");
            bombText = this._content.Load<Texture2D>("Content/Models/Bombs/Bombs");
            // Digit textures for the score; drawScore picks one per character. The level number
            // uses boss's own digit textures instead.
            zero = this._content.Load<Texture2D>("Content/Models/Score/0");
            one = this._content.Load<Texture2D>("Content/Models/Score/1");
            two = this._content.Load<Texture2D>("Content/Models/Score/2");
            three = this._content.Load<Texture2D>("Content/Models/Score/3");
            four = this._content.Load<Texture2D>("Content/Models/Score/4");
            five = this._content.Load<Texture2D>("Content/Models/Score/5");
            six = this._content.Load<Texture2D>("Content/Models/Score/6");
            seven = this._content.Load<Texture2D>("Content/Models/Score/7");
            eight = this._content.Load<Texture2D>("Content/Models/Score/8");
            nine = this._content.Load<Texture2D>("Content/Models/Score/9");
            youWin = _content.Load<Texture2D>("Content/Models/Levels/YouWin");

            base.LoadGraphicsContent(loadAllContent);
            
        }

        public override void Update(GameTime gameTime)
        {
            // With canPlay false, lives, bombs, input and the countdown all stand still.
            if (canPlay)
            {
                // At most one icon is added or removed per frame, so a jump of several lives shows
                // over several frames. Adding advances livesPos before placing the icon; removing
                // steps it back afterwards, so livesPos keeps marking the newest icon.
                if (livesList.Count < lives)
                {
                    livesPos += 2;
                    livesList.Add(new PlayerHealth(base.Game, _content, livesPos, 17f, 0f));
                    livesList[livesList.Count - 1].menu = menu;
                    base.Game.Components.Add(livesList[livesList.Count - 1]);
                }
                else if (livesList.Count > lives)
                {
                    base.Game.Components.Remove(livesList[livesList.Count - 1]);
                    livesList.Remove(livesList[livesList.Count - 1]);
                    livesPos -= 2;
                }

                // Strictly greater than: bombScore 2500 becomes 500 and grants one bomb, while
                // exactly 2000 grants nothing yet. Only one bomb is granted per frame, so 4500
                // needs two frames (4500 to 2500 to 500).
                if (bombScore - 2000 > 0)
                {
                    bombScore -= 2000;
                    bombs++;
                }
                // Same rule for lives with a 5000 threshold; the new life's icon appears through
                // the reconciliation above on the next frame.
                if (lifeScore - 5000 > 0)
                {
                    lifeScore -= 5000;
                    lives++;
                }
            
                // Input, firing, aiming and cleanup run only in play: menu closed, lives left,
                // game started and the level countdown finished. While the countdown runs, the
                // ship is frozen and bullets and missiles are not pruned here.
                if (!menu.atMenu && lives != 0 && menu.gameStart && boss.levelCountDown <= 0)
                {
                    KeyboardState state = Keyboard.GetState();

                    bool moved = false;

                    // Each direction accepts the keyboard, the D-pad or the left stick past 0.3.
                    // The bound is checked before the 0.3 step, so the ship can pass it by up to
                    // one step: Y 16.9 with ypbounds 17 moves to 17.2 and then stops. Opposite
                    // directions held together cancel.
                    if (state.IsKeyDown(Keys.Up) || GamePad.GetState(PIN).DPad.Up == ButtonState.Pressed || GamePad.GetState(PIN).ThumbSticks.Left.Y > 0.3)
                    {
                        playerState = "still";
                        if (player.position.Y <= ypbounds)
                            player.move(0f, 0.3f, 0f);

                        moved = true;
                    }

                    if (state.IsKeyDown(Keys.Down) || GamePad.GetState(PIN).DPad.Down == ButtonState.Pressed || GamePad.GetState(PIN).ThumbSticks.Left.Y < -0.3)
                    {

                        playerState = "still";
                        if (player.position.Y >= (-1f * ypbounds))
                            player.move(0f, -0.3f, 0f);

                        moved = true;
                    }

                    if (state.IsKeyDown(Keys.Right) || GamePad.GetState(PIN).DPad.Right == ButtonState.Pressed || GamePad.GetState(PIN).ThumbSticks.Left.X > 0.3)
                    {
                        playerState = "still";
                        if (player.position.X <= xpbounds)
                            player.move(0.3f, 0f, 0f);

                        moved = true;
                    }

                    if (state.IsKeyDown(Keys.Left) || GamePad.GetState(PIN).DPad.Left == ButtonState.Pressed || GamePad.GetState(PIN).ThumbSticks.Left.X < -0.3)
                    {
                        playerState = "still";
                        if (player.position.X >= (-1f * xpbounds))
                            player.move(-0.3f, 0f, 0f);

                        moved = true;
                    }

                    // Every movement branch already sets still; the aiming step below may still
                    // replace it this frame.
                    if (!moved)
                        playerState = "still";

                    // Sequence runs 1,2,3,4,5,4,3,2,1,2,...: at 5 it turns and steps down, at 1 it
                    // turns and steps up.
                    if (!reverse)
                        if (animationTime == 5)
                        {
                            reverse = true;
                            animationTime--;
                        }
                        else
                            animationTime++;
                    else
                    {
                        if (animationTime == 1)
                        {
                            reverse = false;
                            animationTime++;
                        }
                        else
                            animationTime--;
                    }

                    // Fire rate is paced by the newest bullet: another spawns only once the last
                    // one in the list has moveCount above 8. With an empty list a shot fires at
                    // once, and that branch also adds the bullet's entity to collisionDetector and
                    // sets shotCounter to 10.
                    if (state.IsKeyDown(Keys.Z) || GamePad.GetState(PIN).Buttons.A == ButtonState.Pressed)
                    {
                        if (bullets.Count > 0)
                        {
                            if (bullets[bullets.Count - 1].moveCount > 8)
                            {
                                Bullet bullet = new Bullet(base.Game, _content, player.position.X, player.position.Y, player.position.Z);
                                game.Components.Add(bullet);
                                bullet.entity.rotate(0f, 0f, player.rotation.Z);
                                // Direction comes from the ship's Z rotation in degrees: at 0 the
                                // bullet moves (0, speed), straight up +Y; at 90 it moves (-speed,
                                // 0).
                                bullet.xMove = (float)Math.Sin(MathHelper.ToRadians(player.rotation.Z)) * bullet.speed * -1f;
                                bullet.yMove = (float)Math.Cos(MathHelper.ToRadians(player.rotation.Z)) * bullet.speed;
                                bullets.Add(bullet);
                                p += .001f;
                                soundList.Add("pfire");
                            }
                        }
                        else
                        {
                            Bullet bullet = new Bullet(base.Game, _content, player.position.X, player.position.Y, player.position.Z);
                            game.Components.Add(bullet);
                            collisionDetector.addEntity(bullet.entity);
                            bullet.entity.rotate(0f, 0f, player.rotation.Z);
                            bullet.xMove = (float)Math.Sin(MathHelper.ToRadians(player.rotation.Z)) * bullet.speed * -1f;
                            bullet.yMove = (float)Math.Cos(MathHelper.ToRadians(player.rotation.Z)) * bullet.speed;
                            bullets.Add(bullet);
                            p += .001f;
                            shotCounter = 10;
                            soundList.Add("pfire");
                        }
                    }

                    // Launch angles for the five bomb missiles: straight ahead, plus and minus 45,
                    // and plus and minus 90.
                    float a, b, c, d, e; a = 0f; b = 45f; c = -45f; d = 90f; e = -90f;

                    if (state.IsKeyDown(Keys.X) || GamePad.GetState(PIN).Buttons.B == ButtonState.Pressed)
                    {
                        // A bomb is spent only when pMissileList is empty, so holding the button
                        // fires one volley and then waits until all five missiles have flagged
                        // amIGarbage and been pruned below.
                        if (bombs > 0)
                            if (pMissileList.Count == 0)
                            {
                                // Missile i gets angle a, b, c, d or e in that order, and each
                                // starts at the ship's current position.
                                for (int i = 0; i < 5; i++)
                                {
                                    if (i == 0)
                                    {
                                        pMissileList.Add(new PMissile(base.Game, _content, player.position.X, player.position.Y, player.position.Z, a));
                                        base.Game.Components.Add(pMissileList[pMissileList.Count - 1]);
                                    }
                                    else if (i == 1)
                                    {
                                        pMissileList.Add(new PMissile(base.Game, _content, player.position.X, player.position.Y, player.position.Z, b));
                                        base.Game.Components.Add(pMissileList[pMissileList.Count - 1]);
                                    }
                                    else if (i == 2)
                                    {
                                        pMissileList.Add(new PMissile(base.Game, _content, player.position.X, player.position.Y, player.position.Z, c));
                                        base.Game.Components.Add(pMissileList[pMissileList.Count - 1]);
                                    }
                                    else if (i == 3)
                                    {
                                        pMissileList.Add(new PMissile(base.Game, _content, player.position.X, player.position.Y, player.position.Z, d));
                                        base.Game.Components.Add(pMissileList[pMissileList.Count - 1]);
                                    }
                                    else if (i == 4)
                                    {
                                        pMissileList.Add(new PMissile(base.Game, _content, player.position.X, player.position.Y, player.position.Z, e));
                                        base.Game.Components.Add(pMissileList[pMissileList.Count - 1]);
                                    }
                                }
                                // Sound and bomb count change once per volley, not once per
                                // missile.
                                soundList.Add("bombfire");
                                bombs--;
                        }
                    }

                    try
                    {
                        // The ship is turned toward an angle from a Triangle with vertices at the
                        // origin, (0, -24) and the ship's X and Y, read through getAngleA and
                        // treated as radians.
                        Triangle t = new Triangle(new Coordinate(0, 0), new Coordinate(0f, -24f), new Coordinate(player.position.X, player.position.Y));
                        float angle = t.getAngleA();
                        // Equivalent to angle != 0 but also false for NaN, so a zero or NaN angle
                        // leaves rotation and playerState unchanged.
                        if (angle > 0 || angle < 0)
                        {
                            // Right of X = 0 the angle is used as is; otherwise it is negated,
                            // which mirrors the turn across the vertical axis.
                            if (player.position.X > 0)
                            {
                                if (MathHelper.ToDegrees(angle) == player.rotation.Z)
                                {
                                }
                                else
                                {
                                    // The ship is rotated by the difference between the target and
                                    // its current Z rotation, so only the change is applied; the
                                    // sign of that difference picks the right1 or left1 model.
                                    float rot = MathHelper.ToDegrees(angle) - player.rotation.Z;

                                    if (rot > 0) playerState = "right1";
                                    else if (rot < 0) playerState = "left1";

                                    player.rotate(0f, 0f, rot);
                                }
                            }
                            else
                            {
                                float rot = -MathHelper.ToDegrees(angle) - player.rotation.Z;
                                if (rot > 0) playerState = "right1";
                                else if (rot < 0) playerState = "left1";

                                player.rotate(0f, 0f, rot);
                            }
                        }
                    }
                    catch (Exception) { };

                    // Iterating from the end keeps RemoveAt from shifting entries not yet visited.
                    for (int i = bullets.Count - 1; i >= 0; i--)
                    {
                        if (bullets[i].amIGarbage)
                        {
                            game.Components.Remove(bullets[i]);
                            bullets.RemoveAt(i);
                        }
                    }

                    for (int i = pMissileList.Count - 1; i >= 0; i--)
                    {
                        if (pMissileList[i].amIGarbage)
                        {
                            game.Components.Remove(pMissileList[i]);
                            pMissileList.RemoveAt(i);
                        }
                    }
                }
                // The level countdown runs here, outside the play block, so it advances whenever
                // lives remain and the menu is closed, even before menu.gameStart. It drops by
                // exactly one per Update and its cues match exact values, so a countdown that
                // starts below 250 skips the earlier cues.
                if (lives != 0 && !menu.atMenu)
                {
                    if (boss.levelCountDown > 0)
                    {
                        // Trace from 250: the level caption and 123go at 250; again with the level
                        // number at 150; only the GO image with levelstart at 50; at 1 everything
                        // hides and levelNumber advances, then the decrement reaches 0 and input
                        // unlocks.
                        if (boss.levelCountDown == 250)
                        {
                            soundList.Add("123go");
                            boss.levelBool = true;

                        }
                        else if (boss.levelCountDown == 150)
                        {
                            soundList.Add("123go");
                            boss.levelBool = true;
                            boss.levelNumberBool = true;

                        }
                        else if (boss.levelCountDown == 50)
                        {
                            soundList.Add("levelstart");
                            boss.levelGoBool = true;
                            boss.levelBool = false;
                            boss.levelNumberBool = false;
                        }
                        else if (boss.levelCountDown == 1)
                        {
                            boss.levelGoBool = false;
                            boss.levelBool = false;
                            boss.levelNumberBool = false;
                            // The number shown from 150 onward is the value before this increment.
                            boss.levelNumber++;
                        }

                        boss.levelCountDown--;
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Builds a box around every vertex of every mesh after its parent-bone transform, merging
        /// the per-mesh boxes. The vertex count is buffer bytes divided by the
        /// VertexPositionNormalTexture stride, so the buffer is read as that layout; BoneTransforms
        /// must be indexable by every mesh's parent bone index.
        /// </summary>
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            RGBoundingBox l_box = new RGBoundingBox();
            for (int j = 0; j < model.Meshes.Count; j++)
            {
                ModelMesh mesh = model.Meshes[j];
                VertexPositionNormalTexture[] vertexBufferData =
                    new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];

                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexBufferData);

                Vector3[] vertexWorldPositions = new Vector3[vertexBufferData.Length];

                for (int i = 0; i < vertexBufferData.Length; i++)
                {
                    vertexWorldPositions[i] = Vector3.Transform(vertexBufferData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }

                RGBoundingBox l_curBoundingBox = new RGBoundingBox().CreateFromPoints(vertexWorldPositions);

                // The first mesh's box becomes the result and later boxes are merged into it; a
                // model with no meshes returns a new RGBoundingBox unchanged.
                if (j == 0)
                    l_box = l_curBoundingBox;
                else
                    l_box = new RGBoundingBox().CreateMerged(l_box, l_curBoundingBox);
            }
            return l_box;
        }

        /// <summary>
        /// Same vertex walk as GetBoundingBox, but gathers points into XNA bounding spheres and
        /// merges those.
        /// </summary>
        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere l_sphere = new BoundingSphere();
            for (int j = 0; j < model.Meshes.Count; j++)
            {
                ModelMesh mesh = model.Meshes[j];
                VertexPositionNormalTexture[] vertexBufferData =
                    new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];

                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexBufferData);

                Vector3[] vertexWorldPositions = new Vector3[vertexBufferData.Length];

                for (int i = 0; i < vertexBufferData.Length; i++)
                {
                    vertexWorldPositions[i] = Vector3.Transform(vertexBufferData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }

                BoundingSphere l_curBoundingSphere = BoundingSphere.CreateFromPoints(vertexWorldPositions);

                // Seeding from the first mesh keeps the default sphere, centred at the origin with
                // radius 0, out of the merge; merging it in would stretch the result to contain
                // the origin.
                if (j == 0)
                    l_sphere = l_curBoundingSphere;
                else
                    l_sphere = BoundingSphere.CreateMerged(l_sphere, l_curBoundingSphere);
            }
            return l_sphere;
        }

        public override void Draw(GameTime gameTime)
        {
            // BackToFront sorting defers all sprite drawing to End, so the ship mesh drawn inside
            // this batch still reaches the device before the HUD sprites; SaveState restores
            // device state after End.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.SaveState);

            // The invincibility timer advances per Draw call, so its length is counted in rendered
            // frames.
            if (invincible)
            {
                if (invincibleCount > 0)
                {
                    invincibleCount--;
                }
                else
                {
                    invincibleCount = 0;
                    blink = false;
                    invincible = false;
                }

                // From blinkCount 0 with blink off, the count climbs to blinkMax with the ship
                // shown, flips blink on at blinkMax, then counts back to 0 with the ship hidden
                // and climbs again; with blinkMax 10 that is about ten frames shown, then eleven
                // hidden.
                if (blinkCount > 0 && blink && invincible)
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
            }

            if (lives != 0 && !menu.atMenu)
            {
                // The ship is hidden only on blink frames while invincible; the HUD below is still
                // drawn.
                if (!invincible || !blink)
                {
                    Model model = player.getModelContainer(playerState).model;

                    Matrix[] transforms = player.getModelContainer(playerState).boneTransforms;

                    // The shared root transform is swapped for the container's newTransforms just
                    // long enough to compute absolute bone transforms, then restored, so the model
                    // is left as it was.
                    Matrix savedRootTransform = model.Root.Transform;

                    model.Root.Transform = player.getModelContainer(playerState).newTransforms;

                    // Fills the container's boneTransforms array in place, so that array must hold
                    // at least one entry per bone of the model.
                    model.CopyAbsoluteBoneTransformsTo(transforms);

                    model.Root.Transform = savedRootTransform;


                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            // Each mesh uses its bone's absolute transform as World and the active
                            // camera's view and projection.
                            effect.World = transforms[mesh.ParentBone.Index];
                            effect.View = Camera.ActiveCamera.View;
                            effect.Projection = Camera.ActiveCamera.Projection;
                        }

                        mesh.Draw();
                    }
                }
                
                drawBombs();
                drawScore(score_n);
                
                // Shown after the last level: the boss is dead and levelNumber has gone one past
                // maxLevel.
                if(boss.State.Equals("dead") && boss.levelNumber == (boss.maxLevel + 1))
                {
                    // Maps world (0, 0) to the window: X from -xbounds to xbounds spans 0 to width
                    // and Y is flipped. At 640x480 this gives (320, 240) and a scale of 640/1024 =
                    // 0.625. The 720 and 1080 branches use fixed pixel positions and their own
                    // divisors, and any other height draws nothing.
                    float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                    float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                    if (base.Game.Window.ClientBounds.Height == 480)
                    {
                        spriteBatch.Draw(youWin, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(youWin.Width / 2, youWin.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                    }
                    else if (base.Game.Window.ClientBounds.Height == 720)
                    {
                        spriteBatch.Draw(youWin, new Vector2(320, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(youWin.Width / 2, youWin.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                    }
                    else if (base.Game.Window.ClientBounds.Height == 1080)
                    {
                        spriteBatch.Draw(youWin, new Vector2(300, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(youWin.Width / 2, youWin.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                    }
                }

                // These overlays follow the flags Update sets on boss at countdown values 250, 150
                // and 50.
                if (boss.levelCountDown > 0)
                {
                    if (boss.levelBool)
                    {
                        float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                        float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                        if (base.Game.Window.ClientBounds.Height == 480)
                        {
                            spriteBatch.Draw(boss.level, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.level.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                        }
                        else if (base.Game.Window.ClientBounds.Height == 720)
                        {
                            spriteBatch.Draw(boss.level, new Vector2(290, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.level.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                        }
                        else if (base.Game.Window.ClientBounds.Height == 1080)
                        {
                            spriteBatch.Draw(boss.level, new Vector2(270, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.level.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                        }
                    }

                    if (boss.levelNumberBool)
                    {
                        // drawLevelNumber shows the level number while levelNumberBool is set,
                        // from countdown 150 down to 51.
                        drawLevelNumber(boss.levelNumber);
                    }
                    
                    if (boss.levelGoBool)
                    {
                        float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                        float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                        if (base.Game.Window.ClientBounds.Height == 480)
                        {
                            spriteBatch.Draw(boss.go, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.go.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                        }
                        else if (base.Game.Window.ClientBounds.Height == 720)
                        {
                            spriteBatch.Draw(boss.go, new Vector2(360, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.go.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                        }
                        else if (base.Game.Window.ClientBounds.Height == 1080)
                        {
                            spriteBatch.Draw(boss.go, new Vector2(340, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(boss.go.Width / 2, boss.level.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                        }
                    }
                }
            }

            // Game over is drawn even at the menu, since this check ignores menu.atMenu.
            if (lives == 0)
            {
                float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                if (base.Game.Window.ClientBounds.Height == 480)
                {
                    spriteBatch.Draw(gameover, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(gameover.Width / 2, gameover.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 720)
                {
                    spriteBatch.Draw(gameover, new Vector2(320, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(gameover.Width / 2, gameover.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 1080)
                {
                    spriteBatch.Draw(gameover, new Vector2(300, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(gameover.Width / 2, gameover.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                }
            }

            // The first trial-over image is shown while diedCount is below 3 and the second once
            // it is above 2.
            if (!canPlay && diedCount < 3)
            {
                float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                if (base.Game.Window.ClientBounds.Height == 480)
                {
                    spriteBatch.Draw(trialover, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(trialover.Width / 2, trialover.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 720)
                {
                    spriteBatch.Draw(trialover, new Vector2(320, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(trialover.Width / 2, trialover.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 1080)
                {
                    spriteBatch.Draw(trialover, new Vector2(300, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(trialover.Width / 2, trialover.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                }
            }
            else if (!canPlay && diedCount > 2)
            {
                float x = ((0 + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                float y = base.Game.Window.ClientBounds.Height - ((0 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                if (base.Game.Window.ClientBounds.Height == 480)
                {
                    spriteBatch.Draw(trialover2, new Vector2(x, y), null, new Color(200, 200, 200, 256), 0, new Vector2(trialover2.Width / 2, trialover2.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 720)
                {
                    spriteBatch.Draw(trialover2, new Vector2(320, 220), null, new Color(200, 200, 200, 256), 0, new Vector2(trialover2.Width / 2, trialover2.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                }
                else if (base.Game.Window.ClientBounds.Height == 1080)
                {
                    spriteBatch.Draw(trialover2, new Vector2(300, 220), null, new Color(200, 200, 200, 256), 0, new Vector2(trialover2.Width / 2, trialover2.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                }
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws one icon per bomb in a row at world Y 17, stepping right from bombsPos; the +1 on
        /// X shifts the whole row one world unit right. At 640x480 the first icon sits near (42.7,
        /// 62.6) and each next one 2 world units (about 21 px) further; the 720 and 1080 branches
        /// add fixed pixel offsets and smaller steps.
        /// </summary>
        private void drawBombs()
        {
            // This local starts at bombsPos and advances after each icon, so bombsPos itself is
            // never changed here.
            float p = bombsPos;
            for (int i = 0; i < bombs; i++)
            {
                float x = ((p + xbounds + 1f) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                float y = base.Game.Window.ClientBounds.Height - ((17 + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                if (base.Game.Window.ClientBounds.Height == 480)
                {
                    spriteBatch.Draw(bombText, new Vector2(x, y), null, new Color(255, 255, 255, 128), 0, new Vector2(bombText.Width / 2, bombText.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                    p += 2f;
                }
                else if (base.Game.Window.ClientBounds.Height == 720)
                {
                    spriteBatch.Draw(bombText, new Vector2(x - 45, y - 30), null, new Color(255, 255, 255, 128), 0, new Vector2(bombText.Width / 2, bombText.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                    p += 1.25f;
                }
                else if (base.Game.Window.ClientBounds.Height == 1080)
                {
                    spriteBatch.Draw(bombText, new Vector2(x - 85, y - 70), null, new Color(255, 255, 255, 128), 0, new Vector2(bombText.Width / 2, bombText.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                    p += 0.75f;
                }
            }
        }

        /// <summary>
        /// Draws the decimal digits of number left to right using boss's digit textures. j advances
        /// in step with i, so both index the same character. Any character other than 1 to 9, such
        /// as 0 or a minus sign, draws boss.zero.
        /// </summary>
        public void drawLevelNumber(int number)
        {
            string numberString = "" + number;

            int j = 0;

            float p = 14f;
            float q = 0f;
            float offset = 0f;

            for (int i = 0; i < numberString.Length; i++ )
            {
                if (numberString.Substring(j, 1).Equals("1"))
                {
                    ch = boss.one;
                }
                else if (numberString.Substring(j, 1).Equals("2"))
                {
                    ch = boss.two;
                }
                else if (numberString.Substring(j, 1).Equals("3"))
                {
                    ch = boss.three;
                }
                else if (numberString.Substring(j, 1).Equals("4"))
                {
                    ch = boss.four;
                }
                else if (numberString.Substring(j, 1).Equals("5"))
                {
                    ch = boss.five;
                }
                else if (numberString.Substring(j, 1).Equals("6"))
                {
                    ch = boss.six;
                }
                else if (numberString.Substring(j, 1).Equals("7"))
                {
                    ch = boss.seven;
                }
                else if (numberString.Substring(j, 1).Equals("8"))
                {
                    ch = boss.eight;
                }
                else if (numberString.Substring(j, 1).Equals("9"))
                {
                    ch = boss.nine;
                }
                else
                {
                    ch = boss.zero;
                }

                // At 480 height the digits start at world (14, 0) and step 8 units: level 12 at
                // 640x480 draws at x about 469 and 555, y 240. At 720 and 1080 height they start
                // at pixel 445 and step 90 pixels.
                float x = ((p + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                float y = base.Game.Window.ClientBounds.Height - ((q + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                if (base.Game.Window.ClientBounds.Height == 480)
                {
                    spriteBatch.Draw(ch, new Vector2(x, y), null, new Color(200, 200, 200, 128), 0, new Vector2(ch.Width / 2, ch.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                    p += 8f;
                }
                else if (base.Game.Window.ClientBounds.Height == 720)
                {
                    spriteBatch.Draw(ch, new Vector2(445 + offset, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(ch.Width / 2, ch.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                    offset += 90f;
                }
                else if (base.Game.Window.ClientBounds.Height == 1080)
                {
                    spriteBatch.Draw(ch, new Vector2(445 + offset, 220), null, new Color(200, 200, 200, 128), 0, new Vector2(ch.Width / 2, ch.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                    offset += 90f;
                }

                j++;
            }

        }

        /// <summary>
        /// Draws exactly seven digit sprites at world Y 15, left-padding the score with zeros.
        /// Score 4250 gives plusZero 3 and draws 0,0,0,4,2,5,0. With more than seven characters
        /// plusZero is negative, so only the first seven are drawn; a minus sign draws as zero.
        /// </summary>
        private void drawScore(int number)
        {
            string num = "" + number;

            // Number of leading zeros still to draw. The loop spends these first, then reads the
            // score string from index match.
            int plusZero = 7 - num.Length;
            int match = 0;
            // px is the world X of the current digit, starting at -26.5. py is the
            // fixed world Y of the score row.
            float px = -26.5f;
            float py = 15f;

            for (int i = 0; i < 7; i++)
            {
                if (plusZero > 0)
                {
                    bh = zero;
                    // Same world-to-screen mapping as Draw; at 640x480 the first digit, at px
                    // -26.5, lands near (37.3, 83.5).
                    float x = ((px + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                    float y = base.Game.Window.ClientBounds.Height - ((py + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                    if (base.Game.Window.ClientBounds.Height == 480)
                    {
                        spriteBatch.Draw(bh, new Vector2(x, y), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                        // Digits step 2 world units at 480 height, 1 at 720 and 0.5 at 1080, and
                        // the larger windows also shift by fixed pixel offsets.
                        px += 2f;
                    }
                    else if (base.Game.Window.ClientBounds.Height == 720)
                    {
                        spriteBatch.Draw(bh, new Vector2(x - 38, y - 40), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                        px += 1f;
                    }
                    else if (base.Game.Window.ClientBounds.Height == 1080)
                    {
                        spriteBatch.Draw(bh, new Vector2(x - 70, y - 100), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                        px += 0.5f;
                    }
                    plusZero--;
                }
                else
                {
                    // Characters other than 1 to 9 fall through to the zero texture.
                    if (num.Substring(match, 1).Equals("1"))
                    {
                        bh = one;
                    }
                    else if (num.Substring(match, 1).Equals("2"))
                    {
                        bh = two;
                    }
                    else if (num.Substring(match, 1).Equals("3"))
                    {
                        bh = three;
                    }
                    else if (num.Substring(match, 1).Equals("4"))
                    {
                        bh = four;
                    }
                    else if (num.Substring(match, 1).Equals("5"))
                    {
                        bh = five;
                    }
                    else if (num.Substring(match, 1).Equals("6"))
                    {
                        bh = six;
                    }
                    else if (num.Substring(match, 1).Equals("7"))
                    {
                        bh = seven;
                    }
                    else if (num.Substring(match, 1).Equals("8"))
                    {
                        bh = eight;
                    }
                    else if (num.Substring(match, 1).Equals("9"))
                    {
                        bh = nine;
                    }
                    else
                    {
                        bh = zero;
                    }

                    float x = ((px + xbounds) / (xbounds * 2)) * base.Game.Window.ClientBounds.Width;
                    float y = base.Game.Window.ClientBounds.Height - ((py + ybounds) / (ybounds * 2)) * base.Game.Window.ClientBounds.Height;

                    if (base.Game.Window.ClientBounds.Height == 480)
                    {
                        spriteBatch.Draw(bh, new Vector2(x, y), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 1024F, SpriteEffects.None, 0);
                        px += 2f;
                    }
                    else if (base.Game.Window.ClientBounds.Height == 720)
                    {
                        spriteBatch.Draw(bh, new Vector2(x - 38, y - 40), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 1900F, SpriteEffects.None, 0);
                        px += 1f;
                    }
                    else if (base.Game.Window.ClientBounds.Height == 1080)
                    {
                        spriteBatch.Draw(bh, new Vector2(x - 70, y - 100), null, new Color(255, 255, 255, 128), 0, new Vector2(bh.Width / 2, bh.Height / 2), base.Game.Window.ClientBounds.Width / 2600F, SpriteEffects.None, 0);
                        px += 0.5f;
                    }
                    // match advances only on real digits, so after the padding it reads num from
                    // its first character.
                    match++;
                }
            }
        }
    }
}
