// Stand-in for the IceCream engine: keyboard and gamepad input, and commands fired on a new press.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace IceCream.Input
{
    public class InputCommand
    {
        public int id;
        internal Buttons[] Buttons;
        internal Keys[] Keys;
        internal bool NewPressOnly;
    }

    public static class InputCore
    {
        private static readonly List<InputCommand> _commands = new List<InputCommand>();
        private static KeyboardState _keyboard, _oldKeyboard;
        private static GamePadState _gamePad, _oldGamePad;
        private static KeyboardState? _fedKeyboard;

        public static event Action<InputCommand> InputCommandFired;

        public static bool IsKeyDown(Keys key)
        {
            return _keyboard.IsKeyDown(key);
        }

        public static void RegisterCommand(int id, Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            _commands.Add(new InputCommand { id = id, Buttons = buttons, Keys = keys, NewPressOnly = newPressOnly });
        }

        public static void UnregisterAllCommands()
        {
            _commands.Clear();
        }

        /// <summary>
        /// For tests: the keys held in the next frame, read in place of the keyboard.
        /// </summary>
        internal static void FeedKeys(params Keys[] keys)
        {
            _fedKeyboard = new KeyboardState(keys);
        }

        /// <summary>
        /// A command registered while another fires is not fired on the same press.
        /// </summary>
        internal static void Update()
        {
            _oldKeyboard = _keyboard;
            _oldGamePad = _gamePad;
            _keyboard = _fedKeyboard ?? Keyboard.GetState();
            _gamePad = GamePad.GetState(PlayerIndex.One);
            _fedKeyboard = null;
            foreach (InputCommand command in _commands.ToArray())
            {
                bool pressed = command.Keys.Any(k => _keyboard.IsKeyDown(k) && (!command.NewPressOnly || _oldKeyboard.IsKeyUp(k))) ||
                    command.Buttons.Any(b => _gamePad.IsButtonDown(b) && (!command.NewPressOnly || _oldGamePad.IsButtonUp(b)));
                if (pressed && InputCommandFired != null)
                {
                    InputCommandFired(command);
                }
            }
        }
    }
}
