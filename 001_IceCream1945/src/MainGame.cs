/*
 * Drives the game by cycling scenes: the Splash menu leads to the Level1 play scene, Level1 leads
 * to the Ending menu, and Ending leads back to Level1. Each Update first honours the global quit
 * flag. It then swaps scenes when the current one sets MoveToNextScene, unloading the old scene
 * before loading the new one, and finally updates and draws the current scene.
 */
using IceCream;
using IceCream1945.GameScenes;
using Microsoft.Xna.Framework;
using IceCream1945.Global;

namespace IceCream1945
{
    public class MainGame : IceCream.Game
    {
        public MainGame()
        {
            // Publishes the content manager so the static Sound and Music helpers can load assets.
            GlobalGameData.ContentDirectoryName = ContentDirectoryName = "IceCream1945Content";
            GlobalGameData.ContentManager = Content;
        }

        public static readonly string SplashIntroSceneName = "Splash";
        public static readonly string Level1SceneName = "Level1";
        public static readonly string EndingSceneName = "Ending";

        public static GameScene CurrentScene;

        protected override void LoadContent()
        {
            base.LoadContent();

            // Update runs once per frame with a variable elapsed time rather than at a fixed rate.
            IsFixedTimeStep = false;

            CurrentScene = new MenuScene(SplashIntroSceneName);
            CurrentScene.LoadContent();


        }

        protected override void Update(GameTime gameTime)
        {
            if (GlobalGameData.ShouldQuit)
            {

                if (CurrentScene != null)
                {
                    CurrentScene.UnloadContent();
                }

                Exit();
                // Returning skips the scene update after Exit, so an unloaded scene is not updated
                // again.
                return;
            }

            if (CurrentScene.MoveToNextScene)
            {
                // A scene with any other name stays current even when it asks to move on.
                if (CurrentScene.SceneName == SplashIntroSceneName || CurrentScene.SceneName == EndingSceneName)
                {
                    CurrentScene.UnloadContent();
                    CurrentScene = new PlayScene(Level1SceneName);
                    CurrentScene.LoadContent();
                }
                else if (CurrentScene.SceneName == Level1SceneName)
                {
                    CurrentScene.UnloadContent();
                    CurrentScene = new MenuScene(EndingSceneName);
                    CurrentScene.LoadContent();
                }
            }

            base.Update(gameTime);
            CurrentScene.Update(gameTime);

        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            CurrentScene.Draw(gameTime);

        }

        protected override void UnloadContent()
        {
            base.UnloadContent();

        }
    }
}
