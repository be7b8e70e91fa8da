/*
 * Plays the real game through GameDriver, frame by frame, and checks each behaviour from outside.
 * Every test builds its own driver in a using block, so each gets a fresh Game1, its own captured
 * console and its own temporary save folder, all dropped at the end. Every test starts play; many
 * also run out the level intro and shield the ship so the behaviour under test is not cut short by
 * a death. Input is held through the static Keyboard or GamePad state and let go with Release or
 * by Press, and sounds are checked by counting the "sound: ..." lines the game writes to the
 * console.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Obmetra.Tests
{
    /// <summary>Jobs J5 to J17: a game played through Game1, frame by frame.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Catches each of the intro's three cues at the frame the countdown reads 249, 149 or 49,
        /// then ticks once more before reading that cue's sound line and flag.
        /// </summary>
        [Fact]
        public void J5_LevelIntroCountsDownWithItsCuesBeforeInputIsTaken()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                BossOne boss = driver.Boss;
                // Kept so the test can show that holding Left during the countdown leaves the ship
                // where it was.
                float startX = driver.Player.player.position.X;

                driver.TickUntil(() => boss.levelCountDown == 249, 300, "the first cue");
                driver.Tick();
                Assert.Equal(1, driver.Count("sound: play 123go"));
                Assert.True(boss.levelBool);

                driver.TickUntil(() => boss.levelCountDown == 149, 100, "the second cue");
                driver.Tick();
                Assert.Equal(2, driver.Count("sound: play 123go"));
                Assert.True(boss.levelNumberBool);

                // Left stays held across the go cue, and the X check below shows the intro still
                // ignores it.
                Keyboard.SetKeys(Keys.Left);
                driver.TickUntil(() => boss.levelCountDown == 49, 100, "the go cue");
                driver.Tick();
                Assert.Equal(1, driver.Count("sound: play levelstart"));
                Assert.True(boss.levelGoBool);
                Assert.False(boss.levelBool);
                Assert.Equal(startX, driver.Player.player.position.X);
                // Keyboard state is static, so without this Left would stay held for the rest of
                // the test.
                GameDriver.Release();

                driver.TickUntil(() => boss.levelCountDown == 0, 100, "the end of the intro");
                Assert.False(boss.levelGoBool || boss.levelBool || boss.levelNumberBool);
                // A new game's first intro leaves levelNumber at 2; J13 expects 3 after the next
                // level's intro.
                Assert.Equal(2, boss.levelNumber);
            }
        }

        [Fact]
        public void J6_ArrowsMoveTheShipWithinItsBoundsFacingTheCentre()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                Entity ship = driver.Player.player;

                // Ten frames of Right are expected to put the ship at X = 3.
                driver.Press(Keys.Right, 10);
                Assert.Equal(3f, ship.position.X, 3);

                driver.Press(Keys.Right, 100);
                // This range is only 0.31 wide after 110 frames of Right, so the ship has been
                // held at the right bound rather than carried past it.
                Assert.InRange(ship.position.X, 23f, 23.31f);
                // Facing the centre means rotation.Z, in degrees, equals atan2(X, -Y); a ship at
                // (23, -15) would face atan2(23, 15) ≈ 56.9°.
                float facing = MathHelper.ToDegrees((float)Math.Atan2(ship.position.X, -ship.position.Y));
                Assert.Equal(facing, ship.rotation.Z, 2);

                driver.Press(Keys.Up, 150);
                Assert.InRange(ship.position.Y, 17f, 17.31f);
                driver.Press(Keys.Left, 200);
                Assert.InRange(ship.position.X, -23.31f, -23f);
                // On the left side X is negative, so the facing from atan2 is negative too.
                Assert.True(ship.rotation.Z < 0);
            }
        }

        [Fact]
        public void J7_FireSendsSpacedBulletsAlongTheFacingAndDropsThoseThatLeave()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                // Moving right first gives the ship a facing other than zero, so the sine and
                // cosine checks below test something.
                driver.Press(Keys.Right, 20);
                Player player = driver.Player;

                Keyboard.SetKeys(Keys.Z);
                driver.Tick();
                Assert.Single(player.bullets);
                // While Z stays held, the first bullet has moveCount 9 by the time the second
                // appears, which fixes the spacing between shots.
                driver.TickUntil(() => player.bullets.Count == 2, 20, "the second bullet");
                GameDriver.Release();
                Assert.Equal(9, player.bullets[0].moveCount);
                driver.Tick();
                Assert.Equal(2, driver.Count("sound: play pfire"));

                Bullet bullet = player.bullets[0];
                float heading = MathHelper.ToRadians(player.player.rotation.Z);
                // Velocity is (-sin h, cos h) times speed, with h the ship's rotation in radians;
                // at h = 0 the bullet goes straight toward positive Y.
                Assert.Equal(-Math.Sin(heading) * bullet.speed, bullet.xMove, 4);
                Assert.Equal(Math.Cos(heading) * bullet.speed, bullet.yMove, 4);

                // Y = 40 is far above the ship's top bound of 17; within two frames the bullet
                // must be gone from both the player's list and the game's components.
                bullet.entity.set(0f, 40f, 0f);
                driver.Tick(2);
                Assert.DoesNotContain(bullet, player.bullets);
                Assert.DoesNotContain(bullet, driver.Game.Components);
            }
        }

        [Fact]
        public void J8_BombLaunchesFiveMissilesOnceWhileNoneIsInFlight()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                Player player = driver.Player;

                Keyboard.SetKeys(Keys.X);
                // The bomb must launch within two frames of X going down.
                driver.TickUntil(() => player.pMissileList.Count > 0, 2, "the bomb");
                Assert.Equal(5, player.pMissileList.Count);
                // The five missiles fan out at 45° steps; rotations are rounded because they are
                // floats.
                Assert.Equal(new[] { -90f, -45f, 0f, 45f, 90f },
                    player.pMissileList.Select(m => (float)Math.Round(m.entity.rotation.Z)).OrderBy(r => r));
                // A game starts with three bombs (J11 reaches 4 with one award), so one launch
                // leaves 2.
                Assert.Equal(2, player.bombs);
                driver.Tick(2);
                GameDriver.Release();
                // X held for two more frames while the missiles fly spends no second bomb.
                Assert.Equal(2, player.bombs);
                Assert.Equal(1, driver.Count("sound: play bombfire"));
                Assert.All(player.pMissileList, m => Assert.Contains(m, driver.Game.Components));
            }
        }

        [Fact]
        public void J9_BossFacesThePlayerFiresInItsColourAndALinedUpBlockFires()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                driver.Press(Keys.Right, 47);
                BossOne boss = driver.Boss;

                // The boss aims where the ship was a frame before.
                driver.Tick(2);
                Vector3 ship = driver.Player.player.position;
                // With the ship still this frame, the boss's facing equals atan2(-X, Y) in
                // degrees; a ship at (15, -15) gives -135°.
                Assert.Equal(MathHelper.ToDegrees((float)Math.Atan2(-ship.X, ship.Y)), boss.entity.rotation.Z, 2);
                int shots = boss.bProjectileArray.Count;
                driver.TickUntil(() => boss.bProjectileArray.Count > shots, 12, "a boss shot");
                BProjectile shot = boss.bProjectileArray[shots];
                // Maps the boss's one-letter colour code to the State name its shot is expected to
                // carry.
                string colour = boss.color == "r" ? "Red" : boss.color == "g" ? "Green" : "Blue";
                Assert.Equal(colour, GameDriver.Field<string>(shot, "State"));
                // The shot's x velocity over its speed must match the X part of the unit direction
                // from the origin to the ship, measured in the X-Y plane by VectorLength.
                Assert.Equal(ship.X / ship.Length(), shot.xMove / shot.speed, 3);
                driver.Tick(25);
                Assert.Equal(shots + 3, driver.Count("sound: play bossfire"));

                // Back below the centre, the long blue block above the ship has it lined up.
                driver.Press(Keys.Left, 30);
                // Empty right after the move, so the block shot waited for next is a new one.
                Assert.Empty(boss.blockPArray);
                driver.TickUntil(() => boss.blockPArray.Count > 0, 60, "a block shot");
                BlockProjectile blockShot = boss.blockPArray[0];
                Assert.Equal(3f, blockShot.entity.collision.B.X - blockShot.entity.collision.A.X, 3);
                driver.Tick();
                Assert.Equal(1, driver.Count("sound: play boxfire"));
            }
        }

        [Fact]
        public void J10_ABulletOnABlockTakesOneHpAndAKillScoresAHundred()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                BossOne boss = driver.Boss;
                Player player = driver.Player;
                // Single fails unless exactly one block sits below Y = -5, the one the unmoved
                // ship fires up into.
                Block below = boss.blockArray.Single(b => b.entity.position.Y < -5);

                driver.Press(Keys.Z);
                driver.TickUntil(() => below.hp < 10, 30, "the hit");
                driver.Tick();
                Assert.Equal(9, below.hp);
                // A hit on a block is worth one point.
                Assert.Equal(1, player.score_n);
                Assert.Equal(1, driver.Count("sound: play hitbox"));
                Assert.InRange(below.collisionTime, 85, 90);

                // A destroyed block of the boss's colour, not the last, launches a homing missile.
                below.hp = 1;
                driver.Press(Keys.Z);
                for (int i = 0; i < 30 && boss.blockArray.Contains(below); i++)
                {
                    // Reset before every frame so the boss's colour stays "b" until the block is
                    // gone.
                    boss.color = "b";
                    driver.Tick();
                }
                driver.Tick();
                Assert.DoesNotContain(below, boss.blockArray);
                // 1 from the first hit, 1 for this hit and 100 for the kill: 1 + 1 + 100 = 102.
                Assert.Equal(102, player.score_n);
                Assert.Equal(1, driver.Count("sound: play boxdead"));
                Assert.Single(boss.eMissileArray);
            }
        }

        [Fact]
        public void J11_ScoreEarnsABombPer2000AndALifePer5000OneAFrame()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                Player player = driver.Player;
                // 4001 holds two awards of 2000 and 10001 two awards of 5000; one award of each
                // per frame takes the counters from 3 to 4 to 5 and leaves 1 on each score.
                player.bombScore = 4001;
                player.lifeScore = 10001;

                driver.Tick();
                Assert.Equal(4, player.bombs);
                Assert.Equal(4, player.lives);
                driver.Tick();
                Assert.Equal(5, player.bombs);
                Assert.Equal(5, player.lives);
                Assert.Equal(1, player.bombScore);
                Assert.Equal(1, player.lifeScore);
                // The life icons take two more frames to match the five lives.
                driver.Tick(2);
                Assert.Equal(5, player.livesList.Count);
                Assert.All(player.livesList, icon => Assert.Contains(icon, driver.Game.Components));
            }
        }

        [Fact]
        public void J12_ABossShotCostsALifeWithAnExplosionAndBlinkingInvincibility()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                Player player = driver.Player;
                // No shield here: the ship is moved to the right so boss shots can reach it.
                driver.Press(Keys.Right, 47);

                driver.TickUntil(() => player.lives < 3, 120, "the hit");
                Assert.Equal(2, player.lives);
                // A hit puts the ship back at (0, -15, 0).
                Assert.Equal(new Vector3(0f, -15f, 0f), player.player.position);
                Assert.True(player.invincible);
                Assert.InRange(player.invincibleCount, 185, 190);
                driver.Tick();
                Assert.Equal(1, driver.Count("sound: play youdie"));
                Assert.Contains(driver.Explosions(false).explosion.particles, p => p.Active);

                // At 185 to 190 frames of invincibility, 150 frames later the ship has taken no
                // second hit, and invincibility ends within 60 more.
                driver.Tick(150);
                Assert.Equal(2, player.lives);
                driver.TickUntil(() => !player.invincible, 60, "the end of invincibility");
            }
        }

        [Fact]
        public void J13_KillingTheBossClearsItsLevelAndBuildsTheNextWithANewIntro()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                driver.Shield();
                BossOne boss = driver.Boss;
                Player player = driver.Player;
                Block[] levelOne = boss.blockArray.ToArray();
                // From the upper right corner the bullets reach the boss past its blocks.
                driver.Press(Keys.Right, 80);
                driver.Press(Keys.Up, 110);

                // With hp at 1, one bullet kills the boss.
                boss.hp = 1;
                driver.Press(Keys.Z);
                driver.TickUntil(() => boss.levelCountDown > 200, 60, "the next level");
                // The next level's intro is caught on its first frame, when the countdown has
                // already gone from 300 to 299.
                Assert.Equal(299, boss.levelCountDown);
                Assert.Equal(10 + 1000 + 1000, player.score_n);
                Assert.Empty(boss.blockArray.Intersect(levelOne));
                Assert.All(levelOne, b => Assert.DoesNotContain(b, driver.Game.Components));
                Assert.Equal(new Vector3(-0.2f, 7f, 0f), boss.blockArray[0].entity.position);
                // The boss comes back with 300 hp and no shots in flight.
                Assert.Equal(300f, boss.hp);
                Assert.Empty(boss.bProjectileArray);

                driver.TickUntil(() => boss.levelCountDown == 0, 310, "the new intro");
                Assert.Equal(3, boss.levelNumber);
                // Two "123go" cues from the first intro and two from the new one.
                Assert.Equal(4, driver.Count("sound: play 123go"));
            }
        }

        [Fact]
        public void J14_GameOverStopsTheMusicAndReturnsToTheTitleWithTheDeathCounted()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.SkipIntro();
                Player player = driver.Player;
                // With one life left, the next hit ends the game.
                player.lives = 1;
                driver.Press(Keys.Right, 47);

                driver.TickUntil(() => player.lives == 0, 120, "the last hit");
                driver.Tick();
                Assert.Equal(1, driver.Count("sound: stop DreamTheme"));
                Assert.False(driver.Menu.atMenu);

                // The old Player is still in place 89 frames after the last life went, and is
                // replaced within the two frames after that.
                driver.Tick(88);
                Assert.Same(player, driver.Player);
                driver.Tick(2);
                Assert.NotSame(player, driver.Player);
                Assert.True(driver.Menu.atMenu);
                Assert.Equal(3, driver.Player.lives);
                // diedCount is private, so it is read by reflection.
                Assert.Equal(1, GameDriver.Field<int>(driver.Game, "diedCount"));
                driver.Tick();
                // SleepTheme has now started twice: once at the first title and once on return to
                // it.
                Assert.Equal(2, driver.Count("sound: play SleepTheme"));
            }
        }

        [Fact]
        public void J15_BackOnTheControllerGivesUp()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                // A single frame with Back held takes every life at once.
                driver.Press(PlayerIndex.One, Buttons.Back);
                Assert.Equal(0, driver.Player.lives);
                driver.TickUntil(() => driver.Menu.atMenu, 100, "the return to the title");
            }
        }

        /// <summary>
        /// Without SkipIntro, so the waves are seen starting during the level intro.
        /// </summary>
        [Fact]
        public void J16_WavesStartEvery39FramesInTheBossColourAtMostFive()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.Shield();
                BossOne boss = driver.Boss;
                driver.TickUntil(() => boss.listList.Count == 1, 2, "the first wave");
                Assert.Equal(boss.color, boss.listList[0].color);
                // Waves are 39 frames apart: after 38 more frames there is still one, and the 39th
                // frame adds the second.
                driver.Tick(38);
                Assert.Single(boss.listList);
                driver.Tick();
                Assert.Equal(2, boss.listList.Count);

                // Six more periods later the list holds five waves, not more.
                driver.Tick(39 * 6);
                Assert.Equal(5, boss.listList.Count);
                Texture2DList oldest = boss.listList[0];
                driver.TickUntil(() => !boss.listList.Contains(oldest), 200, "the end of the first wave");
                // The oldest wave leaves the list once its textureNumber has reached the count of
                // its textures.
                Assert.Equal(oldest.tList.Count, oldest.textureNumber);
            }
        }

        [Fact]
        public void J17_QueuedHitsBecomeBurstsThatMoveFadeAndEnd()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                Explosions small = driver.Explosions(false);
                // A hit is queued by hand at (5, -10); one frame later the queue must be empty.
                small.explosionRequestList.Add(new Vector2(5f, -10f));
                driver.Tick();
                Assert.Empty(small.explosionRequestList);
                Particle[] burst = small.explosion.particles.Where(p => p.Active).ToArray();
                Assert.InRange(burst.Length, 20, 30);
                Assert.InRange(small.smoke.particles.Count(p => p.Active), 10, 20);
                // Burst scales run from 0.3 × 0.3 = 0.09 up to 0.3.
                Assert.All(burst, p => Assert.InRange(p.Scale, 0.3f * 0.3f, 0.3f));
                // After one frame no burst particle is still on the hit point, so every one has
                // moved.
                Assert.All(burst, p => Assert.NotEqual(new Vector2(5f, -10f), p.Position));

                // The burst ends within 60 frames and the smoke within 90 more.
                driver.Tick(60);
                Assert.DoesNotContain(small.explosion.particles, p => p.Active);
                driver.Tick(90);
                Assert.DoesNotContain(small.smoke.particles, p => p.Active);
            }
        }
    }

    static class VectorLength
    {
        /// <summary>
        /// This is what v.Length() resolves to for the stub's Vector3 in these tests; it measures
        /// only the X-Y plane and leaves Z out.
        /// </summary>
        public static float Length(this Vector3 v) => (float)Math.Sqrt(v.X * v.X + v.Y * v.Y);
    }
}
