/*
 * Runs a menu scene driven by input commands. OnEntered registers keyboard and gamepad commands,
 * loads the scene, collects and sorts the menu entries, places a crosshair on the first entry and
 * fills in help and session text. Commands then arrive through the InputCommandFired event: move
 * commands cycle the selection, and select either pushes a play state for the chosen entry or asks
 * the game to quit. OnLeaving undoes all of this by removing the commands and handler, clearing
 * the entries and unloading the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IceCream;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using IceCream.SceneItems;
using IceCream.Input;
using IceCream.Utility;
using TacticalSpacePC.Components;

namespace TacticalSpacePC.GameState
{
    public class MenuState : GameState
    {
        public enum InputCommands
        {
            MovePrevious,
            MoveNext,
            Select,
            Quit
        }

        /// <summary>
        /// Index into _menuElements, kept within 0..Count-1 by the wrap-around in the command
        /// handler.
        /// </summary>
        int _selectedMenuElementIndex;
        /// <summary>
        /// Filled by InitMenuItems and then replaced by a sorted list; it is cleared in OnLeaving
        /// so entering again does not duplicate entries.
        /// </summary>
        IList<MenuElementComponent> _menuElements = new List<MenuElementComponent>(5);
        IceCream.SceneItem _crosshairSprite;
        IceTimer _shootTimer = new IceTimer();
        TextItem _shotsFiredTextItem;

        public MenuState(string sceneName)
            : base(sceneName)
        {

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override void OnLeaving()
        {
            base.OnLeaving();
            // Unsubscribing as well as unregistering keeps this state's handler from running once
            // another state is active.
            InputCore.UnregisterAllCommands();
            InputCore.InputCommandFired -= InputCore_InputCommandFired;
            _menuElements.Clear();

            if (null != CurrentScene)
            {
                SceneManager.UnLoadScene(CurrentScene);
            }
        }

        public override void OnEntered()
        {
            base.OnEntered();

            // Clears any quit request left from earlier, so entering the menu does not exit
            // straight away.
            TsGameData.ShouldQuit = false;

            InitInput();

            // Scene names are resolved inside the content folder; for example, SceneName "Menu"
            // loads TacticalSpacePCContent\Menu.
            CurrentScene = SceneManager.LoadScene(@"TacticalSpacePCContent\" + SceneName);

            // Must come before InitMenuItems, because MoveSelectionGraphic moves this sprite.
            _crosshairSprite = CurrentScene.GetSceneItem<Sprite>("Crosshair");
            InitMenuItems();

            var helpTextItem = CurrentScene.GetSceneItem<TextItem>("Help");
            helpTextItem.Text = "Objective: Destroy the planet on the far right of the level.\n\nTo play:\nArrow keys rotate turret\n" +
                "Space bar fires\nQ and E decrease and increase firepower\nEsc to exit";

            // The count is read only here, so the text shows the session total at the moment the
            // menu was entered.
            _shotsFiredTextItem = new TextItem
            {
                Name ="ShotsFiredText",
                Text = "Shots fired this session: " + TsGameData.ShotsFiredThisSession,
                Position = new Vector2(-100, -351)

            };
            CurrentScene.RegisterSceneItem(_shotsFiredTextItem);

            var mainSprite = CurrentScene.GetSceneItem<Sprite>("Background");
            mainSprite.Visible = true;
        }

        private void InitMenuItems()
        {
            foreach (var si in CurrentScene.SceneItems)
            {
                //Find button links
                var elementComponent = si.GetComponent<MenuElementComponent>();
                if (null != elementComponent)
                {
                    _menuElements.Add(elementComponent);
                }
            }
            // OrderBy is stable, so entries with equal ItemSequence keep their scene order.
            _menuElements = _menuElements.OrderBy(me => me.ItemSequence).ToList();

            //Reset back to top
            _selectedMenuElementIndex = 0;
            MoveSelectionGraphic();
        }

        private void InitInput()
        {
            Buttons[] gpMoveUp = { Buttons.LeftThumbstickUp, Buttons.LeftThumbstickLeft };
            InputCore.RegisterCommand((int)InputCommands.MovePrevious, gpMoveUp, new[] { Keys.Up, Keys.Left, Keys.W, Keys.A }, true);

            Buttons[] gpMoveDown = { Buttons.LeftThumbstickDown, Buttons.LeftThumbstickRight };
            InputCore.RegisterCommand((int)InputCommands.MoveNext, gpMoveDown, new[] { Keys.Down, Keys.Right, Keys.S, Keys.D }, true);

            Buttons[] gpSelect = { Buttons.A, Buttons.RightTrigger };
            InputCore.RegisterCommand((int)InputCommands.Select, gpSelect, new[] { Keys.Space, Keys.Enter }, true);

            Buttons[] gpBack = { Buttons.Start };
            InputCore.RegisterCommand((int)InputCommands.Quit, gpBack, new[] { Keys.Escape }, true);

            InputCore.InputCommandFired += InputCore_InputCommandFired;
        }

        private void InputCore_InputCommandFired(InputCommand command)
        {
            if (command.id == (int)InputCommands.MovePrevious)
            {
                // Example with three entries: MovePrevious from index 0 goes to 2, and MoveNext
                // from 2 returns to 0.
                if (_selectedMenuElementIndex == 0)
                {
                    _selectedMenuElementIndex = _menuElements.Count - 1;
                }
                else
                {
                    _selectedMenuElementIndex--;
                }
                MoveSelectionGraphic();
            }
            else if (command.id == (int)InputCommands.MoveNext)
            {
                if (_selectedMenuElementIndex == _menuElements.Count - 1)
                {
                    _selectedMenuElementIndex = 0;
                }
                else
                {
                    _selectedMenuElementIndex++;
                }
                MoveSelectionGraphic();
            }
            else if (command.id == (int)InputCommands.Select)
            {
                //Always quit if quit button is pushed
                if (_menuElements[_selectedMenuElementIndex].LinkedSceneName.ToLower() == "exit")
                {
                    // The name check ignores letter case, so "Exit" and "EXIT" also quit; the
                    // return keeps an exit entry from being pushed as a play state.
                    TsGameData.ShouldQuit = true;
                    return;
                }
                //Load the next scene!
                GameStateManager.Push(new PlayState(_menuElements[_selectedMenuElementIndex].LinkedSceneName));
            }
            else if (command.id == (int)InputCommands.Quit)
            {
                // Only sets the shared flag; the menu does nothing else on quit.
                TsGameData.ShouldQuit = true;
            }
        }

        private void MoveSelectionGraphic()
        {
            // The crosshair takes the position of the scene item that owns the selected entry.
            _crosshairSprite.Position = _menuElements[_selectedMenuElementIndex].Owner.Position;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        private void FirePlayerTurret()
        {
            _shootTimer.Stopwatch(50);
        }
    }
}
