using System.Linq;
using IceCream;
using IceCream1945.Components;
using IceCream1945.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace IceCream1945.GameScenes
{
    /// <summary>
    /// A level: the camera scrolls up at a steady speed, and the level is over once no enemy plane
    /// is left in it.
    /// </summary>
    public class PlayScene : GameScene
    {
        private const float ScrollSpeed = 40f;

        public PlayScene(string sceneName)
            : base(sceneName)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Music.Play(Music.Level1Music);
        }

        public override void UnloadContent()
        {
            MediaPlayer.Stop();
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Scene.ActiveCameras[0].PositionY -= ScrollSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            BoundsComponent.ResetScreenBounds();

            if (!Scene.SceneItems.Any(item => item.GetComponent<EnemyPlaneAIComponent>() != null))
            {
                MoveToNextScene = true;
            }
        }
    }
}
