/*
 * Starts the TacticalSpace game: LoadContent creates the state manager kept in TsGameData and
 * pushes the menu state. XNA runs LoadContent before the first Update or Draw, so the manager
 * exists by then. Each Update first checks TsGameData.ShouldQuit, then runs the engine update
 * before the top state's.
 */
using Microsoft.Xna.Framework;
using TacticalSpacePC.GameState;

namespace TacticalSpacePC
{
    public class TacticalSpace : IceCream.Game
    {
        public static readonly string MenuSceneName = "Menu";

        public TacticalSpace()
        {
            ContentDirectoryName = "TacticalSpacePCContent";
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            TsGameData.MainGameStateManager = new GameStateManager();
            TsGameData.MainGameStateManager.Push(new MenuState(MenuSceneName));
        }

        protected override void Update(GameTime gameTime)
        {
            if (TsGameData.ShouldQuit)
            {
                Exit();
                return;
            }

            base.Update(gameTime);
            TsGameData.MainGameStateManager.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            TsGameData.MainGameStateManager.Draw(gameTime);
        }
    }
}
