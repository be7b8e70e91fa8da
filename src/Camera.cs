/*
 * Supplies view and projection matrices to drawn components through a static ActiveCamera, which
 * the first constructed camera claims. Initialize centres the mouse in the window.
 * LoadGraphicsContent builds a 45-degree perspective projection from the viewport's aspect ratio.
 * Each Update rebuilds the view from position and angle, so the view changes only when Position or
 * Angle is set from outside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Obmetra
{
    public class Camera : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// This stays null until a Camera is constructed, and components read it while drawing.
        /// </summary>
        private static Camera activeCamera = null;
        public static Camera ActiveCamera
        {  // Static Instance of the active (most recently changed) camera
            get { return activeCamera; }
            set { activeCamera = value; }
        }
        Matrix projection = Matrix.Identity;
        Matrix view = Matrix.Identity;

        /// <summary>
        /// With zero angles the view is only a translation by −position, so the world origin sits
        /// 50 units in front of the eye.
        /// </summary>
        Vector3 position = new Vector3(0f, 0f, 50f);
        Vector3 angle;

        public Matrix Projection
        {
            get { return projection; }
        }
        public Matrix View
        {
            get { return view; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector3 Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        float speed = 250f;
        float turnSpeed = 90f;

        public Camera(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            // If a camera has not been set make this the active one
            if (ActiveCamera == null) ActiveCamera = this;
        }
        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            // Integer division rounds down. For example, an 801-pixel-wide window gives 400.
            int centerX = this.Game.Window.ClientBounds.Width / 2;
            int centerY = this.Game.Window.ClientBounds.Height / 2;
            Mouse.SetPosition(centerX, centerY);
            base.Initialize();
        }

        /// <summary>
        /// Load your graphics content.  If loadAllContent is true, you should
        /// load content from ALL managed content manager.  Manually Loaded content will not
        /// be unloaded, so you need to load this content manually.
        /// </summary>
        /// <param name="loadAllContent">Which type of content to load.</param>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
			// We will be create a perspective camera here
            float aspectRatio = (float)this.GraphicsDevice.Viewport.Width / (float)this.GraphicsDevice.Viewport.Height;
			// Geometry nearer than 10 units or farther than 10000 is clipped. An 800×600 viewport
			// gives an aspect ratio of 1.333.
			projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 10, 10000);
			
			base.LoadGraphicsContent(loadAllContent);
		}
        /// <summary>
        /// Update the view matrix to reflect the state of the camera
        /// </summary>
        /// <param name="gameTime">A GameTime instance that describes the current world timing state</param>
        public override void Update(GameTime gameTime)
        {
            // This is how we make sure the movement speed is consisten no matter the framerate
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            KeyboardState keyState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();
            int centerX = this.Game.Window.ClientBounds.Width / 2;
            int centerY = this.Game.Window.ClientBounds.Width / 2;

            // Construct our View Matrix
            view = Matrix.Identity;
            // Order matters here: points are first moved relative to the camera and then rotated
            // about Z, Y and X. Putting the rotations first would orbit the scene around the world
            // origin instead.
            view *= Matrix.CreateTranslation(-position);  // First translate position
            view *= Matrix.CreateRotationZ(angle.Z);
            view *= Matrix.CreateRotationY(angle.Y);  //Rotate around Y axis/ then X axis
            view *= Matrix.CreateRotationX(angle.X);

            base.Update(gameTime);
        }
    
    }
}
