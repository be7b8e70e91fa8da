/*
 * Resolves every hit in a boss fight each frame: the player against the boss, its blocks and three
 * kinds of enemy projectile, and the player's bullets and missiles against blocks, the boss and
 * enemy missiles. addEntity must first receive the entities named "Player", "Benemy" and
 * "Collision". The owner must also set the public player, bossOne, soundList, explosionList and
 * bossExplosionList, because Update reads all of them. Hits change flags, counters, scores and hp
 * on the objects themselves, while sound names and explosion positions are only queued in the
 * public lists for other code to use. Update also reorders Game.Components before any check runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
namespace Obmetra
{
    /// <summary>
    /// Game component whose Draw is empty; its work is the per-frame Update and the changes it
    /// makes to other objects.
    /// </summary>
    public class CollisionServer : DrawableGameComponent
    {
        ContentManager _content;
        /// <summary>
        /// Sound names queued on hits, such as "hiteye", "youdie", "hitbox", "boxdead" and
        /// "bossdead". It is never created here, so it must be assigned before the first Update.
        /// </summary>
        public List<string> soundList;
        /// <summary>
        /// Positions where a player death explosion should appear, appended at the player's
        /// position on every life lost.
        /// </summary>
        public List<Vector2> explosionList;
        /// <summary>
        /// Positions for the boss explosion, appended when a hit takes the boss's hp to zero or
        /// below.
        /// </summary>
        public List<Vector2> bossExplosionList;
        /// <summary>
        /// Raw entities captured by addEntity, used for their collision shapes and positions. The
        /// lowercase public fields below hold the game objects whose lives, hp, scores and arrays
        /// get changed.
        /// </summary>
        private Entity Player;
        private Entity BossOne;
        private Entity CollisionView;
        public Player player;
        public BossOne bossOne;
        /// <summary>
        /// Every entity passed to addEntity, in arrival order, whatever its name.
        /// </summary>
        private List<Entity> newEntity = new List<Entity>();
        /// <summary>
        /// Becomes true after the first "Collision" entity, so later ones are only appended to
        /// newEntity and never replace CollisionView.
        /// </summary>
        private bool set = false;
        public CollisionServer(Game game, ContentManager content)
            : base(game)
        {
            _content = content;
        }
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            base.LoadGraphicsContent(loadAllContent);
        }
        /// <summary>
        /// Routes an entity by its entityName. A second "Player" or "Benemy" replaces the earlier
        /// one in the field, but both stay in newEntity.
        /// </summary>
        public void addEntity(Entity entity)
        {
            if (entity.entityName.Equals("Player"))
            {
                this.Player = entity;
                newEntity.Add(Player);
            }
            else if (entity.entityName.Equals("Benemy"))
            {
                this.BossOne = entity;
                newEntity.Add(BossOne);
            }
            else if (entity.entityName.Equals("Collision") && !set)
            {
                this.CollisionView = entity;
                newEntity.Add(CollisionView);
                set = true;
            }
            else
                newEntity.Add(entity);
        }
        /// <summary>
        /// Runs every frame. It first reorders components, then, outside the menu, feeds the player
        /// position to the boss and runs player hits before projectile hits, so a life loss this
        /// frame is settled before bullets and missiles are consumed.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Count is read again on each pass and moved items go to the end, so a moved item can
            // be met again later in the same loop.
            for (int i = 0; i < Game.Components.Count; i++)
            {
                // Reference comparison; removing and re-adding puts the player component last in
                // the collection. The component that shifts into slot i is then tested by the
                // Block check below in the same pass.
                if (Game.Components[i].Equals(player))
                    {
                        Game.Components.RemoveAt(i);
                        Game.Components.Add(player);
                    }
                
                // Blocks are moved to the end only once bossOne.levelCountDown has run out and the
                // player still has lives.
                if (bossOne.levelCountDown <= 0 && player.lives != 0)
                {
                   if (Game.Components[i].GetType().Equals(typeof(Block)))
                   {
                       Block block = (Block)Game.Components[i];
                       Game.Components.RemoveAt(i);
                       Game.Components.Add(block);
                   }
                }
                    
            }
            if (!player.menu.atMenu)
            {
                // Hands the player's current position to the boss entity as altposition on every
                // frame spent outside the menu.
                BossOne.altposition.X = Player.position.X;
                BossOne.altposition.Y = Player.position.Y;
                playerCollisionCheck();
                
                enemyCollisionCheck();
                
            }
            
        }
        /// <summary>
        /// Applies at most one life loss per call: the first hit sets killme, which skips every
        /// later stage. Stages run in the order boss contact, blocks, block projectiles, EMissiles,
        /// BProjectiles, and each loop stops at its first hit.
        /// </summary>
        public void playerCollisionCheck()
        {

            // Does nothing once lives reach zero, so a player with no lives left takes no further
            // hits.
            if (player.lives > 0)
            {
                bool killme = false;
                if (!player.invincible)
                {
                    // Boss contact counts if any of three tests passes: the two boxes' line test,
                    // or either box intersecting the other at the other's position.
                    if (Player.collision.LineIntersection(BossOne.collision) || Player.collision.Intersects(BossOne.collision, bossOne.entity.position) || BossOne.collision.Intersects(Player.collision, Player.position))
                    {
                        CollisionView.collisionDetected = true;
                        player.lives--;
                        killme = true;
                        bossOne.collisionTime = 90;
                        soundList.Add("hiteye");
                        soundList.Add("youdie");
                        // Invincibility, the blink counter and the setR reset start only if a life
                        // remains. On the last life the player stays at zero with no
                        // invincibility, and later calls skip all checks.
                        if (player.lives != 0)
                        {

                            player.invincible = true;
                            player.invincibleCount = player.invincibleMax;
                            player.blinkCount = player.blinkMax;


                            player.player.setR(0, -15, 0);

                        }
                        explosionList.Add(new Vector2(player.player.position.X, player.player.position.Y));
                    }

                    else
                        CollisionView.collisionDetected = false;
                }
                if (!killme)
                {
                    // Blocks with fadeTrigger set are ignored. Each miss clears
                    // CollisionView.collisionDetected, so the flag ends the stage showing the
                    // result of the last block tested.
                    foreach (Block block in bossOne.blockArray)
                    {
                        if (!block.fadeTrigger)
                        {
                            if (!player.invincible)
                            {
                                if (Player.collision.LineIntersection(block.entity.collision))
                                {
                                    // Grey blocks survive contact; any other block is flagged for
                                    // removal.
                                    if(!block.Grey)
                                    block.amIGarbage = true;
                                    CollisionView.collisionDetected = true;
                                    killme = true;
                                    player.lives--;
                                    // Touching a block still earns 100 points on all three score
                                    // counters, even though a life is lost.
                                    player.score_n += 100;
                                    player.bombScore += 100;
                                    player.lifeScore += 100;
                                    // Every hit in this class writes 90 to the struck object's
                                    // collisionTime: the block here, the boss for boss hits.
                                    block.collisionTime = 90;
                                    soundList.Add("boxdead");
                                    explosionList.Add(new Vector2(player.player.position.X, player.player.position.Y));
                                    soundList.Add("youdie");
                                    if (player.lives != 0)
                                    {

                                        player.invincible = true;
                                        player.invincibleCount = player.invincibleMax;
                                        player.blinkCount = player.blinkMax;
                                        player.player.setR(0, -15, 0);
                                    }
                                    break;
                                }
                                else
                                    CollisionView.collisionDetected = false;
                            }
                        }
                    }
                }
                if (!killme)
                {
                    // Block projectiles are consumed on contact with no fadeTrigger test. The
                    // EMissile and BProjectile stages below follow the same pattern.
                    foreach (BlockProjectile block in bossOne.blockPArray)
                    {
                        if (!player.invincible)
                        {
                            if (Player.collision.LineIntersection(block.entity.collision))
                            {
                                block.amIGarbage = true;
                                CollisionView.collisionDetected = true;
                                killme = true;
                                player.lives--;
                                explosionList.Add(new Vector2(player.player.position.X, player.player.position.Y));
                                soundList.Add("youdie");
                                
                                if (player.lives != 0)
                                {

                                    player.invincible = true;
                                    player.invincibleCount = player.invincibleMax;
                                    player.blinkCount = player.blinkMax;


                                    player.player.setR(0, -15, 0);
                                }
                                break;
                            }
                            else
                                CollisionView.collisionDetected = false;
                        }
                    }
                }

                if (!killme)
                {
                    foreach (EMissile missile in bossOne.eMissileArray)
                    {
                        if (!player.invincible)
                        {
                            if (Player.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                CollisionView.collisionDetected = true;
                                killme = true;
                                player.lives--;
                                explosionList.Add(new Vector2(player.player.position.X, player.player.position.Y));
                                soundList.Add("youdie");
                                
                                if (player.lives != 0)
                                {

                                    player.invincible = true;
                                    player.invincibleCount = player.invincibleMax;
                                    player.blinkCount = player.blinkMax;


                                    player.player.setR(0, -15, 0);
                                }
                                break;
                            }
                            else
                                CollisionView.collisionDetected = false;
                        }
                    }
                }
                if (!killme)
                {
                    foreach (BProjectile missile in bossOne.bProjectileArray)
                    {
                        if (!player.invincible)
                        {
                            if (Player.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                CollisionView.collisionDetected = true;
                                killme = true;
                                player.lives--;
                                explosionList.Add(new Vector2(player.player.position.X, player.player.position.Y));
                                soundList.Add("youdie");
                                
                                if (player.lives != 0)
                                {

                                    player.invincible = true;
                                    player.invincibleCount = player.invincibleMax;
                                    player.blinkCount = player.blinkMax;


                                    player.player.setR(0, -15, 0);
                                }
                                break;
                            }
                            else
                                CollisionView.collisionDetected = false;
                        }
                    }
                }	                
            }
        }

        /// <summary>
        /// Applies the player's bullets and missiles and the enemy missiles. Objects are only
        /// flagged through amIGarbage and never removed from their lists, so the foreach loops
        /// don't change the collections they walk.
        /// </summary>
        public void enemyCollisionCheck()
        {

            foreach (Bullet bullet in player.bullets)
            {
                // A bullet is tested against blocks first and reaches the boss only if no block
                // stopped it, so blocks shield the boss from bullets.
                if (!bullet.amIGarbage)
                    foreach (Block block in bossOne.blockArray)
                    {
                        if (!block.fadeTrigger)
                            if (block.entity.collision.LineIntersection(bullet.entity.collision))
                            {
                                bullet.amIGarbage = true;
                                // A block already at zero hp is only flagged for removal, with no
                                // score.
                                if (block.hp == 0)
                                {
                                    block.amIGarbage = true;
                                }
                                else if (!block.Grey)
                                {
                                    // Normal damage is 1 hp and 1 point per hit, plus 100 when the
                                    // block drops to zero; a block at 2 hp yields 1 and then 101
                                    // points over two bullets. Grey blocks take no damage but
                                    // still play "hitbox".
                                    block.hp--;
                                    player.score_n++;
                                    player.bombScore++;
                                    player.lifeScore++;
                                    if (block.hp == 0)
                                    {
                                        player.score_n += 100;
                                        player.bombScore += 100;
                                        player.lifeScore += 100;
                                        soundList.Add("boxdead");
                                        block.amIGarbage = true;
                                    }
                                    else
                                        soundList.Add("hitbox");
                                }
                                else
                                    soundList.Add("hitbox");
                                block.collisionTime = 90;
                                CollisionView.collisionDetected = true;
                                // One bullet damages at most one block.
                                break;
                            }
                    }
                if (!bullet.amIGarbage)
                    if (BossOne.collision.LineIntersection(bullet.entity.collision))
                    {
                        bullet.amIGarbage = true;
                        // A boss already at zero hp, or one with no blocks left, is set "dead" at
                        // once and no score is awarded.
                        if (bossOne.hp == 0 || bossOne.blockArray.Count == 0)
                        {
                            bossOne.hp = 0;
                            bossOne.State = "dead";
                        }
                        else
                        {
                            // Each bullet removes 1 hp and gives 10 points, and the hit that
                            // reaches zero adds 1000 more. A boss at 1 hp therefore yields 1010
                            // points and one boss explosion position.
                            bossOne.hp--;
                            player.score_n += 10;
                            player.bombScore += 10;
                            player.lifeScore += 10;
                            if (bossOne.hp == 0)
                            {
                                soundList.Add("bossdead");
                                bossExplosionList.Add(new Vector2(bossOne.entity.position.X, bossOne.entity.position.Y));
                                player.score_n += 1000;
                                player.bombScore += 1000;
                                player.lifeScore += 1000;
                            }
                            else
                                soundList.Add("hiteye");

                        }
                        bossOne.collisionTime = 90;
                        CollisionView.collisionDetected = true;
                    }
            }

            // Enemy missiles damage blocks the same way bullets do but award no score.
            foreach (EMissile missile in bossOne.eMissileArray)
            {
                if (!missile.amIGarbage)
                    foreach (Block block in bossOne.blockArray)
                    {
                        if (!block.fadeTrigger)
                            if (block.entity.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                if (block.hp == 0)
                                    block.amIGarbage = true;
                                else if (!block.Grey)
                                {
                                    block.hp--;
                                    if (block.hp == 0)
                                    {
                                        soundList.Add("boxdead");
                                        block.amIGarbage = true;
                                    }
                                    else
                                        soundList.Add("hitbox");
                                }
                                else
                                    soundList.Add("hitbox");
                                block.collisionTime = 90;
                                CollisionView.collisionDetected = true;
                                break;
                            }
                    }
                // A missile that survived the blocks is tested against every other enemy missile;
                // the first overlap flags both.
                if (!missile.amIGarbage)
                    foreach (EMissile otherMissile in bossOne.eMissileArray)
                    {
                        // Skips comparing a missile with itself.
                        if (!missile.Equals(otherMissile))
                            if (otherMissile.entity.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                otherMissile.amIGarbage = true;
                                soundList.Add("hitbox");
                                CollisionView.collisionDetected = true;
                                break;
                            }
                    }
            }

            // Player missiles deal 3 damage, so hp can fall below zero and every test uses <= 0. A
            // boss at 2 hp drops to -1 and still triggers the 1000-point kill.
            foreach (PMissile missile in player.pMissileList)
            {
                // A missile is tested against the boss before the blocks, so blocks don't shield
                // the boss from missiles. Unlike the bullet pass, a miss here clears
                // CollisionView.collisionDetected.
                if (!missile.amIGarbage)
                    if (missile.entity.collision.LineIntersection(BossOne.collision))
                    {
                        missile.amIGarbage = true;
                        if (bossOne.hp <= 0 || bossOne.blockArray.Count == 0)
                        {
                            bossOne.hp = 0;
                            bossOne.State = "dead";
                        }
                        else
                        {
                            bossOne.hp -= 3;
                            player.score_n += 10;
                            player.bombScore += 10;
                            player.lifeScore += 10;
                            if (bossOne.hp <= 0)
                            {
                                soundList.Add("bossdead");
                                bossExplosionList.Add(new Vector2(bossOne.entity.position.X, bossOne.entity.position.Y));
                                player.score_n += 1000;
                                player.bombScore += 1000;
                                player.lifeScore += 1000;
                            }
                            else
                                soundList.Add("hiteye");

                        }
                        bossOne.collisionTime = 90;
                        CollisionView.collisionDetected = true;
                    }
                    else CollisionView.collisionDetected = false;


                if (!missile.amIGarbage)
                    foreach (Block block in bossOne.blockArray)
                    {
                        if (!block.fadeTrigger)
                            if (block.entity.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                if (block.hp <= 0)
                                    block.amIGarbage = true;
                                else if (!block.Grey)
                                {
                                    // Block damage of 3 gives 1 point per hit and 100 more when hp
                                    // reaches zero or below; a block at 1 hp drops to -2 and is
                                    // flagged.
                                    block.hp-=3;
                                    player.score_n++;
                                    player.bombScore++;
                                    player.lifeScore++;
                                    if (block.hp <= 0)
                                    {
                                        player.score_n += 100;
                                        player.bombScore += 100;
                                        player.lifeScore += 100;
                                        block.amIGarbage = true;
                                        soundList.Add("boxdead");
                                    }
                                    else
                                        soundList.Add("hitbox");
                                }
                                else
                                    soundList.Add("hitbox");
                                block.collisionTime = 90;
                                CollisionView.collisionDetected = true;
                                break;
                            }
                    }

                // A missile that survived the boss and block tests is flagged together with the
                // first enemy missile it overlaps.
                if (!missile.amIGarbage)
                    foreach (EMissile enemyMissile in bossOne.eMissileArray)
                    {
                        if (!missile.Equals(enemyMissile))
                            if (enemyMissile.entity.collision.LineIntersection(missile.entity.collision))
                            {
                                missile.amIGarbage = true;
                                enemyMissile.amIGarbage = true;
                                soundList.Add("hitbox");
                                CollisionView.collisionDetected = true;
                                break;
                            }
                    }
            }
        }

        /// <summary>
        /// Draws nothing; the component exists for its Update.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
           
        }
    }
}
