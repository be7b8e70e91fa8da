using Microsoft.Xna.Framework;

namespace Obmetra
{
    /// <summary>
    /// One particle of a ParticleSystem, in world units and seconds. It is active until its time
    /// since start reaches its lifetime, and then its system takes it back for a later burst.
    /// </summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public float Lifetime;
        public float TimeSinceStart;
        public float Scale;
        public float Rotation;
        public float RotationSpeed;

        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
            float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            TimeSinceStart = 0.0f;
            Rotation = 0.0f;
        }

        /// <summary>
        /// Moves the particle on by dt seconds: the velocity by the acceleration, the position by
        /// the velocity and the rotation by the rotation speed.
        /// </summary>
        public void Update(float dt)
        {
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
    }
}
