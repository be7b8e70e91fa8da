/*
 * Checks the geometry and game-object rules directly, without running the game loop. It covers
 * bounding-box corner naming, box collision, triangle angles and circles, an entity keeping its
 * model and box in step, animation frame stepping, and particle bursts. Box builds an axis-aligned
 * box from a centre and a size, and Near compares positions after rotations. Vector2Length
 * supplies the speed used to check particle bursts. The entity and particle tests first set the
 * working directory to the test binary folder, so content loads by relative path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Obmetra.Tests
{
    /// <summary>The rules the jobs rest on: boxes, angles, entities, animation frames, particles.</summary>
    public class RuleTests
    {
        /// <summary>
        /// The corners go in as bottom-left, bottom-right, top-right, top-left. For example, Box(0,
        /// 0, 2, 1) has x at ±1 and y at ±0.5, and CreateFromPoints is expected to re-sort them by
        /// place anyway.
        /// </summary>
        static RGBoundingBox Box(float x, float y, float width, float height) =>
            new RGBoundingBox().CreateFromPoints(new[]
            {
                new Vector3(x - width / 2, y - height / 2, 0), new Vector3(x + width / 2, y - height / 2, 0),
                new Vector3(x + width / 2, y + height / 2, 0), new Vector3(x - width / 2, y + height / 2, 0)
            });

        /// <summary>
        /// Checks only X and Y to three decimals, because rotations leave float noise; tests that
        /// care about Z assert it on their own.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.X, actual.X, 3);
            Assert.Equal(expected.Y, actual.Y, 3);
        }

        /// <summary>
        /// The expected naming is A top-left, B top-right, C bottom-left and D bottom-right.
        /// Translating by (3, 1) takes A from (-1, 0.5) to (2, 1.5), and OD, the unrotated
        /// bottom-right, to (4, 0.5).
        /// </summary>
        [Fact]
        public void BoxCornersAreNamedByPlaceAndFollowTranslationAndRotation()
        {
            RGBoundingBox box = Box(0, 0, 2, 1);
            Assert.Equal(new Vector3(-1, 0.5f, 0), box.A);
            Assert.Equal(new Vector3(1, 0.5f, 0), box.B);
            Assert.Equal(new Vector3(-1, -0.5f, 0), box.C);
            Assert.Equal(new Vector3(1, -0.5f, 0), box.D);

            box.translate(3, 1, 0);
            Assert.Equal(new Vector3(2, 1.5f, 0), box.A);
            Assert.Equal(new Vector3(4, 0.5f, 0), box.OD);

            // A quarter turn about the box's centre stands it on end: A..D are re-sorted by place,
            // OA..OD keep their identities.
            box.rotateZ(90, new Vector3(3, 1, 0));
            // The 2 by 1 box centred on (3, 1) becomes 1 wide and 2 tall, spanning x 2.5 to 3.5
            // and y 0 to 2. OA started at (2, 1.5), and its offset (-1, 0.5) turns
            // counterclockwise to (-0.5, -1), which lands at (2.5, 0).
            Near(new Vector3(2.5f, 2, 0), box.A);
            Near(new Vector3(3.5f, 2, 0), box.B);
            Near(new Vector3(2.5f, 0, 0), box.C);
            Near(new Vector3(3.5f, 0, 0), box.D);
            Near(new Vector3(2.5f, 0, 0), box.OA);
            Assert.True(box.rotated);

            // A mesh's points come in any order, and a point may repeat the first one.
            Assert.Equal(new Vector3(1, 0, 0), new RGBoundingBox().CreateFromPoints(new[] { new Vector3(1, 1, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 0) }).D);
            // The corners come from the extremes, not from the input points: min and max x are 0
            // and 4, min and max y are 0 and 4. That makes A (0, 4) even though no input point
            // sits there.
            RGBoundingBox fromFive = new RGBoundingBox().CreateFromPoints(new[]
            {
                new Vector3(1, 3, 0), new Vector3(4, 0, 0), new Vector3(1, 4, 0), new Vector3(3, 4, 0), new Vector3(0, 0, 0)
            });
            Assert.Equal(new Vector3(0, 4, 0), fromFive.A);
            Assert.Equal(new Vector3(4, 0, 0), fromFive.D);
        }

        /// <summary>
        /// The block spans x -1.5 to 1.5 and y -0.3 to 0.3. LineIntersection is true only when
        /// edges cross, so the box lying wholly inside the block gives false; Intersects also
        /// counts a corner inside, so the same box gives true.
        /// </summary>
        [Fact]
        public void BoxesCollideWhenEdgesCrossOrACornerIsInside()
        {
            RGBoundingBox block = Box(0, 0, 3, 0.6f);
            Assert.True(Box(0, 0.5f, 0.3f, 1).LineIntersection(block));
            // This box spans x 1.25 to 1.55, so it crosses the block's right edge at x 1.5.
            Assert.True(block.LineIntersection(Box(1.4f, -0.2f, 0.3f, 1)));
            Assert.False(Box(0, 1.5f, 0.3f, 1).LineIntersection(block));
            Assert.False(Box(0, 0, 1, 0.2f).LineIntersection(block));

            Assert.True(block.Intersects(Box(1.4f, 0.2f, 0.1f, 0.1f)));
            Assert.True(block.Intersects(Box(0, 0, 1, 0.2f)));
            Assert.False(block.Intersects(Box(0, 2, 1, 1)));
        }

        /// <summary>
        /// Angles are in radians and are measured at the named vertex. With legs 4 and 3 at A,
        /// angle A is π/2, and B is atan2(3, 4), about 0.6435.
        /// </summary>
        [Fact]
        public void TriangleAnglesAndCirclesFollowItsVertices()
        {
            Triangle right = new Triangle(new Coordinate(0, 0), new Coordinate(4, 0), new Coordinate(0, 3));
            Assert.Equal(Math.PI / 2, right.getAngleA(), 4);
            Assert.Equal(Math.Atan2(3, 4), right.getAngleB(), 4);
            Assert.Equal(Math.Atan2(4, 3), right.getAngleC(), 4);

            // A lies on the segment between B and C, so its angle is π.
            Triangle straight = new Triangle(new Coordinate(0, -15), new Coordinate(0, -24), new Coordinate(0, 0));
            Assert.Equal(Math.PI, straight.getAngleA(), 3);

            // A and B coincide, leaving a zero-length side, and the angle is expected to come out
            // as NaN rather than a number.
            Triangle degenerate = new Triangle(new Coordinate(1, 1), new Coordinate(1, 1), new Coordinate(0, 3));
            Assert.True(float.IsNaN(degenerate.getAngleA()));

            // The legs are 3 and 4 and the hypotenuse is 5. The inradius is (3 + 4 − 5) / 2 = 1,
            // putting the incentre at (11, 11). The circumcentre is the hypotenuse midpoint (11.5,
            // 12), with radius 2.5.
            Triangle placed = new Triangle(new Coordinate(10, 10), new Coordinate(13, 10), new Coordinate(10, 14));
            Circle incircle = placed.getIncircle(), circumcircle = placed.getCircumcircle();
            Assert.Equal(11, incircle.center.getX(), 3);
            Assert.Equal(11, incircle.center.getY(), 3);
            Assert.Equal(1, incircle.radius, 3);
            Assert.Equal(11.5, circumcircle.center.getX(), 3);
            Assert.Equal(12, circumcircle.center.getY(), 3);
            Assert.Equal(2.5, circumcircle.radius, 3);
        }

        /// <summary>
        /// The box is 3 by 0.6. After set(5, 2, 0) and move(1, -1, 0), the entity is at (6, 1), and
        /// corner A is (6 − 1.5, 1 + 0.3) = (4.5, 1.3).
        /// </summary>
        [Fact]
        public void EntityMovesItsModelAndItsBoxTogether()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Model model = new ContentManager(null).Load<Model>("Content/Models/RedBlock/RedBlock_regular");
            Entity entity = new Entity("RedBlock");
            entity.addModelContainer("regular", model, new Matrix[model.Bones.Count]);
            entity.createCollision(new List<Vector3>
            {
                new Vector3(-1.5f, -0.3f, 0), new Vector3(1.5f, -0.3f, 0), new Vector3(1.5f, 0.3f, 0), new Vector3(-1.5f, 0.3f, 0)
            });
            ModelContainer container = entity.getModelContainer("regular");

            entity.set(5, 2, 0);
            entity.move(1, -1, 0);
            Assert.Equal(new Vector3(6, 1, 0), entity.position);
            Assert.Equal(new Vector3(6, 1, 0), container.newTransforms.Translation);
            Near(new Vector3(4.5f, 1.3f, 0), entity.collision.A);

            // Turned a quarter, the model's far end and the box's corners stand above the centre.
            entity.rotate(0, 0, 90);
            // The model's point (1.5, 0, 0) turns counterclockwise about the entity's position.
            // The box, now 0.6 wide and 3 tall, has A at (5.7, 2.5) and D at (6.3, -0.5).
            Near(new Vector3(6, 2.5f, 0), Vector3.Transform(new Vector3(1.5f, 0, 0), container.newTransforms));
            Near(new Vector3(5.7f, 2.5f, 0), entity.collision.A);
            Near(new Vector3(6.3f, -0.5f, 0), entity.collision.D);

            // Moving to the origin keeps the quarter turn, so the far end lands at (0, 1.5).
            entity.set(0, 0, 0);
            Near(new Vector3(0, 1.5f, 0), Vector3.Transform(new Vector3(1.5f, 0, 0), container.newTransforms));
            Near(new Vector3(-0.3f, 1.5f, 0), entity.collision.A);

            // set is absolute, so repeating it must leave Z at 2, not 4.
            entity.set(0, 0, 2);
            entity.set(0, 0, 2);
            Assert.Equal(2f, entity.collision.A.Z);

            // After setR, the box is back at Z 0, yet it still stands 0.6 wide and 3 tall about
            // (0, -15), which puts D at (0.3, -16.5).
            entity.setR(0, -15, 0);
            Assert.Equal(0f, entity.collision.D.Z);
            Assert.Equal(0f, entity.rotation.Z);
            Assert.Equal(Matrix.CreateTranslation(0, -15, 0).Translation, container.newTransforms.Translation);
            Near(new Vector3(0.3f, -16.5f, 0), entity.collision.D);
        }

        /// <summary>
        /// Three frames give the countdown something to wrap over. The first countDown moves 0 to
        /// 1, seven more hold it at 1, and the eighth moves it to 2.
        /// </summary>
        [Fact]
        public void AnimationFramesStepOnTheFirstTickThenEveryEighth()
        {
            Texture2DList rings = new Texture2DList();
            rings.add(null);
            rings.add(null);
            rings.add(null);
            rings.countDown();
            Assert.Equal(1, rings.textureNumber);
            for (int i = 0; i < 7; i++) rings.countDown();
            Assert.Equal(1, rings.textureNumber);
            rings.countDown();
            Assert.Equal(2, rings.textureNumber);

            // The copy starts again at frame 0 and holds the same three entries in a list object
            // of its own.
            Texture2DList wave = rings.createNewTList();
            Assert.Equal(0, wave.textureNumber);
            Assert.Equal(3, wave.tList.Count);
            Assert.NotSame(rings.tList, wave.tList);
        }

        [Fact]
        public void ParticleBurstsHaveTheirSizeMoveAndExpire()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            // With these arguments, Initialize is expected to make a pool of 60 particles.
            ExplosionParticleSystem system = new ExplosionParticleSystem(new Game(), 2, null, 0.3f);
            system.Initialize();
            Assert.Equal(60, system.particles.Length);

            // One burst activates 20 to 30 particles, with speed 10 to 15, lifetime 0.5 to 1 and
            // scale 0.09 to 0.3.
            system.AddParticles(new Vector2(1, 2));
            Particle[] burst = system.particles.Where(p => p.Active).ToArray();
            Assert.InRange(burst.Length, 20, 30);
            Assert.All(burst, p =>
            {
                Assert.InRange(p.Velocity.Length(), 10f, 15f);
                Assert.InRange(p.Lifetime, 0.5f, 1f);
                Assert.InRange(p.Scale, 0.09f, 0.3f);
            });

            Particle first = burst[0];
            Vector2 velocity = first.Velocity;
            // One step of 0.1 s first adds acceleration × 0.1 to the velocity, then moves the
            // particle from (1, 2) by the new velocity × 0.1. Advancing by the old velocity would
            // fail these checks.
            system.Update(new GameTime(TimeSpan.FromSeconds(0.1)));
            Vector2 slowed = velocity + first.Acceleration * 0.1f;
            Assert.Equal(slowed.X, first.Velocity.X, 4);
            Assert.Equal(1 + slowed.X * 0.1f, first.Position.X, 4);
            Assert.Equal(2 + slowed.Y * 0.1f, first.Position.Y, 4);

            // Ten more steps bring the total to 1.1 s, which is past the longest lifetime of 1 s.
            for (int i = 0; i < 10; i++)
                system.Update(new GameTime(TimeSpan.FromSeconds(0.1)));
            Assert.DoesNotContain(system.particles, p => p.Active);

            // Freed particles serve later bursts, as many as the room holds.
            for (int i = 0; i < 3; i++) system.AddParticles(new Vector2());
            // Three bursts would want 60 to 90 particles but the pool holds 60, so between 40 and
            // 60 end up active.
            Assert.InRange(system.particles.Count(p => p.Active), 40, 60);

            SmokePlumeParticleSystem plume = new SmokePlumeParticleSystem(new Game(), 1, null, 1f);
            plume.AddParticles(new Vector2());
            // Every plume particle is expected to head mainly upward, with Y greater than |X|.
            Assert.All(plume.particles.Where(p => p.Active), p => Assert.True(p.Velocity.Y > Math.Abs(p.Velocity.X)));
        }
    }

    /// <summary>
    /// Euclidean length used for the speed ranges; for example, (3, 4) gives 5.
    /// </summary>
    static class Vector2Length
    {
        public static float Length(this Vector2 v) => (float)Math.Sqrt(v.X * v.X + v.Y * v.Y);
    }
}
