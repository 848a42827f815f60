/*
 * Ends a still screen on a key press: LoadContent loads the scene, registers command 0 for Enter
 * and Space with no gamepad buttons, and subscribes the handler that sets MoveToNextScene.
 * UnloadContent drops the commands and the handler before the scene is unloaded.
 */
using IceCream.Input;
using Microsoft.Xna.Framework.Input;

namespace IceCream1945.GameScenes
{
    /// <summary>
    /// A still screen such as Splash or Ending: a new press of Enter or Space moves on.
    /// </summary>
    public class MenuScene : GameScene
    {
        private const int NextSceneCommand = 0;

        public MenuScene(string sceneName)
            : base(sceneName)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            InputCore.RegisterCommand(NextSceneCommand, new Buttons[0], new[] { Keys.Enter, Keys.Space }, true);
            InputCore.InputCommandFired += InputCore_InputCommandFired;
        }

        public override void UnloadContent()
        {
            InputCore.UnregisterAllCommands();
            // Without this, the static event keeps calling this handler after the scene ends.
            InputCore.InputCommandFired -= InputCore_InputCommandFired;
            base.UnloadContent();
        }

        private void InputCore_InputCommandFired(InputCommand command)
        {
            if (command.id == NextSceneCommand)
            {
                MoveToNextScene = true;
            }
        }
    }
}
