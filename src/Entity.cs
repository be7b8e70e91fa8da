/*
 * Holds one game object's position, accumulated rotation, collision volumes and the model
 * containers that render it. Every move, rotate, scale and set rewrites each container's
 * newTransforms, which Draw later bakes into the model's root bone. The collision box is shifted
 * along with these changes so that it follows the object. Containers are found by their sname
 * string. collision must be assigned before move, set, setR, or rotate with a nonzero z is called,
 * since each of these calls into it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Obmetra
{
    public class Entity
    {
        public string entityName;
        public Vector3 position;
        public Vector3 altposition;
        public Vector3 rotation;
        public RGBoundingBox collision;
        public BoundingSphere sphereCollision;
        public bool collisionDetected = false;
        /// <summary>
        /// Records only the factor last passed to scale.
        /// </summary>
        public float scalar = 100;

        public List<ModelContainer> modelContainerArray = new List<ModelContainer>();

        public Entity(string _entityName)
        {
            entityName = _entityName;
        }

        public void addModelContainer(ModelContainer newModelContainer)
        {
            modelContainerArray.Add(newModelContainer);
        }

        public void createCollision(List<Vector3> points)
        {
            collision = new RGBoundingBox().CreateFromPoints(points);
        }

        public void addModelContainer(string name, Model newModel, Matrix[] boneTransforms)
        {
            modelContainerArray.Add(new ModelContainer(name, newModel, boneTransforms));
        }

        /// <summary>
        /// This is a linear search by sname. The first match wins, and null is returned when
        /// nothing matches.
        /// </summary>
        public ModelContainer getModelContainer(string containerName)
        {
            foreach (ModelContainer container in modelContainerArray)
                if (container.sname.Equals(containerName)) return container;

            return null;
        }

        public bool doesModelContainerExist(string containerName)
        {
            foreach (ModelContainer container in modelContainerArray)
				if (container.sname.Equals(containerName)) return true;

            return false;
        }

        /// <summary>
        /// Rotation accumulates in degrees and is converted with ToRadians when the matrices are
        /// rebuilt.
        /// </summary>
        public void rotate(float x, float y, float z)
        {
            rotation.X += x;
            rotation.Y += y;
            rotation.Z += z;

            foreach (ModelContainer container in modelContainerArray)
            {
                if (z != 0)
                {
                    // Each matrix is rebuilt as the absolute Z rotation followed by the old
                    // translation. Only the translation part of the old matrix survives, so any
                    // earlier scale is replaced.
                    Matrix trans = container.newTransforms; // Get current translation
                    // Distribute the rotation over all the models since they all rotate around the same point
                    container.newTransforms = Matrix.CreateRotationZ((MathHelper.ToRadians(rotation.Z)));
                    container.newTransforms *= Matrix.CreateTranslation(trans.Translation); // Reapply translation
                }
            }

            if (z != 0)
            {
                // The box turns by the change in degrees (z), not by the accumulated angle, around
                // the current position.
                collision.rotateZ(z, position);
            }
        }

        public void move(float x, float y, float z)
        {
            position.X += x;
            position.Y += y;
            position.Z += z;

            foreach (ModelContainer container in modelContainerArray)
            {
                // The translation is appended after the existing transforms, so the move happens
                // in world space. For example, position (1, 2, 0) with move(0.5, 0, 0) becomes
                // (1.5, 2, 0).
                container.newTransforms *= Matrix.CreateTranslation(x, y, z);
            }

            collision.translate(x, y, z);
        }

        public void scale(float percent)
        {
            scalar = percent;
            foreach (ModelContainer container in modelContainerArray)
            {
                // The scale is appended after the translation, so it also scales the placement. A
                // model at x = 10 scaled by 2 is drawn at x = 20, while position stays 10.
                container.newTransforms *= Matrix.CreateScale(percent, percent, percent);
            }
        }

        public void setR(float x, float y, float z)
        {
            collision.translate(-position.X, -position.Y, -position.Z);

            position.X = x;
            position.Y = y;
            position.Z = z;
            // Unlike set, this clears the Z rotation and rebuilds the containers as pure
            // translation.
            rotation.Z = 0;

            foreach (ModelContainer container in modelContainerArray)
            {
                container.newTransforms = Matrix.CreateTranslation(x, y, z);
            }

            collision.translate(x, y, z);
        }

        public void set(float x, float y, float z)
        {
            collision.translate(-position.X, -position.Y, -position.Z);

            position.X = x;
            position.Y = y;
            position.Z = z;

            foreach (ModelContainer container in modelContainerArray)
            {
                // The accumulated Z rotation is kept, and the object is rotated about its own
                // origin before being translated to the new position.
                container.newTransforms = Matrix.CreateRotationZ((MathHelper.ToRadians(rotation.Z)));
                container.newTransforms *= Matrix.CreateTranslation(x, y, z);
            }

            collision.translate(x, y, z);
        }
    }
}
