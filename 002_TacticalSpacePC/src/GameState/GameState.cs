/*
 * Base for the screens the game moves between. A state knows its scene name, may hold a loaded
 * scene and reaches the shared state manager through global game data. It is driven by overridable
 * update, draw, enter and leave hooks that do nothing here.
 */
using IceCream;
using Microsoft.Xna.Framework;

namespace TacticalSpacePC.GameState
{
    public abstract class GameState
    {
        public GameStateManager GameStateManager
        {
            get { return TsGameData.MainGameStateManager; }
        }

        public IceScene CurrentScene { get; set; }

        public string SceneName { get; set; }

        public GameState(string sceneName)
        {
            SceneName = sceneName;
        }

        public virtual void Update(GameTime gameTime)
        {
            
        }
        public virtual void Draw(GameTime gameTime)
        {

        }

        public virtual void OnEntered()
        {
            
        }

        public virtual void OnLeaving()
        {
            
        }
    }
}
