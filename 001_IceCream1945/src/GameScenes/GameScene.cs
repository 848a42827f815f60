/*
 * Base for the game's screens: LoadContent loads the scene named SceneName from the content folder
 * into Scene, and UnloadContent hands that same scene back to SceneManager. Scene is null until
 * LoadContent runs, so overrides must call the base version first. Update and Draw do nothing
 * here; subclasses set MoveToNextScene.
 */
using IceCream;
using IceCream1945.Global;
using Microsoft.Xna.Framework;

namespace IceCream1945.GameScenes
{
    public abstract class GameScene
    {
        public string SceneName { get; set; }

        public bool MoveToNextScene { get; set; }

        protected IceScene Scene { get; private set; }

        public GameScene(string sceneName)
        {
            SceneName = sceneName;
        }

        public virtual void LoadContent()
        {
            Scene = SceneManager.LoadScene(GlobalGameData.ContentDirectoryName + "\\" + SceneName);
        }

        public virtual void UnloadContent()
        {
            SceneManager.UnLoadScene(Scene);
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// The item leaves the scene at the end of the engine's update that is running.
        /// </summary>
        public void DestroySceneItem(SceneItem item)
        {
            item.MarkForDelete = true;
        }
    }
}
