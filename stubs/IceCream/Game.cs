// Stand-in for the IceCream engine (no registry serves it), written from its callers in both games:
// it runs the loaded scenes and draws each visible item as a blank rectangle.
using System;
using System.Linq;
using IceCream.Drawing;
using IceCream.Input;
using IceCream.Services;
using IceCream.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IceCream
{
    public class Game : Microsoft.Xna.Framework.Game
    {
        private SpriteBatch _spriteBatch;
        private Texture2D _blank;

        public string ContentDirectoryName { get; set; }

        public Game()
        {
            new GraphicsDeviceManager(this);
            IceTimer.Now = 0;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            _blank = new Texture2D(GraphicsDevice, 1, 1);
            _blank.SetData(new[] { Color.White });
        }

        protected override void Update(GameTime gameTime)
        {
            IceTimer.Now = gameTime.TotalGameTime.TotalMilliseconds;
            InputCore.Update();
            foreach (IceScene scene in SceneManager.LoadedScenes.ToArray())
            {
                scene.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            Messenger.GetInstance().HandOn();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            IceScene scene = SceneManager.ActiveScene;
            if (scene != null && scene.ActiveCameras.Count > 0)
            {
                Rectangle view = scene.ActiveCameras[0].BoundingRect;
                Viewport port = GraphicsDevice.Viewport;
                _spriteBatch.Begin(transformMatrix: Matrix.CreateTranslation(-view.X, -view.Y, 0) *
                    Matrix.CreateScale(port.Width / (float)view.Width, port.Height / (float)view.Height, 1));
                foreach (SceneItem item in scene.SceneItems.Where(i => i.Visible))
                {
                    _spriteBatch.Draw(_blank, item.BoundingRect, Color.White * 0.4f);
                }
                foreach (DrawingManager.Line line in DrawingManager.Lines)
                {
                    Vector2 span = line.To - line.From;
                    _spriteBatch.Draw(_blank, line.From, null, line.Color, (float)Math.Atan2(span.Y, span.X), Vector2.Zero,
                        new Vector2(span.Length(), line.Width), SpriteEffects.None, 0);
                }
                _spriteBatch.End();
            }
            DrawingManager.Lines.Clear();
            base.Draw(gameTime);
        }
    }
}
