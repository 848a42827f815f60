extern alias Game1945;
using System;
using System.Collections.Generic;
using IceCream.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using TacticalSpacePC;
using Xunit;
using MainGame = Game1945::IceCream1945.MainGame;
using GlobalGameData = Game1945::IceCream1945.Global.GlobalGameData;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IceCream.Tests
{
    /// <summary>
    /// Drives a game frame by frame on its own clock, with the keys held in each frame fed to InputCore.
    /// </summary>
    public class Clock
    {
        public static readonly TimeSpan Frame = TimeSpan.FromMilliseconds(20);
        private TimeSpan _total;

        public void Step(Action<GameTime> update, Keys[] keys)
        {
            InputCore.FeedKeys(keys);
            _total += Frame;
            update(new GameTime(_total, Frame));
        }
    }

    /// <summary>
    /// MainGame on the example's scenes, started by one frame of its own and left through its current scene.
    /// </summary>
    public class Game1945Run : MainGame
    {
        private readonly Clock _clock = new Clock();
        public bool Exited;

        public Game1945Run(bool soundAndMusicOn = true)
        {
            SceneHost.IceCream1945Scenes.Supply();
            GlobalGameData.ShouldQuit = false;
            GlobalGameData.SoundOn = GlobalGameData.MusicOn = soundAndMusicOn;
            Exiting += (sender, args) => Exited = true;
            RunOneFrame();
        }

        public void Step(params Keys[] keys)
        {
            _clock.Step(Update, keys);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CurrentScene.UnloadContent();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// TacticalSpace on the example's scenes; every state is left when it ends.
    /// </summary>
    public class TacticalSpaceRun : TacticalSpace
    {
        private readonly Clock _clock = new Clock();
        public bool Exited;

        public TacticalSpaceRun()
        {
            SceneHost.TacticalSpaceScenes.Supply();
            Exiting += (sender, args) => Exited = true;
            RunOneFrame();
        }

        public void Step(params Keys[] keys)
        {
            _clock.Step(Update, keys);
        }

        protected override void Dispose(bool disposing)
        {
            while (disposing && TsGameData.MainGameStateManager.CurrentState != null)
            {
                TsGameData.MainGameStateManager.Pop();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Records each asset the game asks for.
    /// </summary>
    public class RecordingContent : ContentManager
    {
        public readonly List<string> Loaded = new List<string>();

        public RecordingContent(IServiceProvider services)
            : base(services)
        {
        }

        public override T Load<T>(string assetName)
        {
            Loaded.Add(assetName);
            return base.Load<T>(assetName);
        }
    }
}
