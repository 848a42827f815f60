/*
 * Drives the IceCream1945 game through Game1945Run one 20 ms frame at a time and checks its scene
 * flow, two-player controls, firing, bounds handling and sound. Results are read from static state
 * the game shares (MainGame.CurrentScene, SceneManager.ActiveScene, GlobalGameData, MediaPlayer),
 * and items are looked up by name in the active scene. Most tests start at level 1 through
 * StartLevel1. The last group builds lone sprites that carry a BoundsComponent and calls its
 * Update directly, without a running game. Because all of this state is static, the harness turns
 * off parallel test runs for the assembly.
 */
extern alias Game1945;
using System.Linq;
using Game1945::IceCream1945;
using Game1945::IceCream1945.Components;
using Game1945::IceCream1945.GameScenes;
using Game1945::IceCream1945.Global;
using IceCream.SceneItems;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace IceCream.Tests
{
    public class IceCream1945Tests
    {
        /// <summary>
        /// Leaves the game on level 1. Enter is pressed in one frame, and the scene is only relied
        /// on after a further empty frame, as the scene-flow test checks.
        /// </summary>
        private static Game1945Run StartLevel1(bool soundAndMusicOn = true)
        {
            var game = new Game1945Run(soundAndMusicOn);
            game.Step(Keys.Enter);
            game.Step();
            return game;
        }

        /// <summary>
        /// The named item in whatever scene is active now, so it changes when the game switches
        /// scenes.
        /// </summary>
        private static SceneItem Item(string name)
        {
            return SceneManager.ActiveScene.GetSceneItem<SceneItem>(name);
        }

        /// <summary>
        /// Counts by name because bullets and bombs are copies that share one name.
        /// </summary>
        private static int Count(string name)
        {
            return SceneManager.ActiveScene.SceneItems.Count(i => i.Name == name);
        }

        [Fact]
        public void SceneFlowGoesFromSplashToLevel1ToEndingAndBack()
        {
            using (var game = new Game1945Run())
            {
                // The first frame, run by the Game1945Run constructor, already shows the splash
                // scene.
                Assert.Equal(MainGame.SplashIntroSceneName, MainGame.CurrentScene.SceneName);
                game.Step(Keys.Enter);
                game.Step();
                Assert.Equal(MainGame.Level1SceneName, MainGame.CurrentScene.SceneName);

                // The camera scrolls past the enemies, which leave through their bounds.
                for (int frame = 0; frame < 50 * 30 && MainGame.CurrentScene is PlayScene; frame++)
                {
                    game.Step();
                }
                // The loop allows 50 × 30 = 1500 frames, which is 30 s at 20 ms each, and stops as
                // soon as the scene is no longer a PlayScene. Reaching the ending here means level
                // 1 finished within that time.
                Assert.Equal(MainGame.EndingSceneName, MainGame.CurrentScene.SceneName);
                // Space on the ending leads back to level 1, again after one more frame.
                game.Step(Keys.Space);
                game.Step();
                Assert.Equal(MainGame.Level1SceneName, MainGame.CurrentScene.SceneName);
            }
        }

        [Fact]
        public void PlayerOneFliesWithWasdAndPlayerTwoWithArrows()
        {
            using (var game = StartLevel1())
            {
                SceneItem one = Item("Player1"), two = Item("Player2");
                Vector2 oneAt = one.Position, twoAt = two.Position;
                game.Step(Keys.W, Keys.D);
                // W and D held together in a single frame move player one 4 px up and 4 px right,
                // and player two not at all.
                Assert.Equal(oneAt + new Vector2(4, -4), one.Position);
                Assert.Equal(twoAt, two.Position);
                game.Step(Keys.Down, Keys.Left);
                Assert.Equal(twoAt + new Vector2(-4, 4), two.Position);
            }
        }

        [Fact]
        public void SpaceFiresAFlyingBulletFromTheMiddleOfThePlaneEvery100Ms()
        {
            using (var game = StartLevel1())
            {
                // Installed after the level has loaded, so only the loads caused by firing are
                // counted.
                var content = new RecordingContent(game.Services);
                GlobalGameData.ContentManager = content;
                SceneItem plane = Item("Player1");
                for (int frame = 0; frame < 25; frame++)
                {
                    game.Step(Keys.Space);
                }
                // 25 frames of 20 ms make 500 ms, so firing every 100 ms gives 5 bullets, each
                // with one load of the laser sound.
                Assert.Equal(5, Count("FlamingBullet"));
                Assert.Equal(5, content.Loaded.Count(asset => asset == Sound.Laser_Shoot_Player));

                SceneItem bullet = SceneManager.ActiveScene.SceneItems.Last(i => i.Name == "FlamingBullet");
                Assert.Equal(plane.PositionX + 32, bullet.PositionX);
                float y = bullet.PositionY;
                game.Step();
                // One 0.02 s frame at 400 px/s moves the bullet 8 px up.
                Assert.Equal(y - 400 * 0.02f, bullet.PositionY);
            }
        }

        [Fact]
        public void LeftShiftDropsABombFromThePlaneEvery100Ms()
        {
            using (var game = StartLevel1())
            {
                for (int frame = 0; frame < 25; frame++)
                {
                    game.Step(Keys.LeftShift);
                }
                Assert.Equal(5, Count("Bomb"));
                // The plane has not moved, so the bomb found by name starts 32 px to the right of
                // the plane's position.
                Assert.Equal(Item("Player1").Position + new Vector2(32, 0), Item("Bomb").Position);
            }
        }

        [Fact]
        public void PlanesStayInTheMovingViewAndBulletsOutOfItAreDestroyed()
        {
            using (var game = StartLevel1())
            {
                SceneItem plane = Item("Player1");
                int hits = 0;
                plane.GetComponent<BoundsComponent>().BoundsHit += (sender, args) => hits++;
                // From x = 2, each frame of A moves 4 px left, to -2 and then to -4. Both moves
                // are held at 0, and each of them raises BoundsHit, which gives 2 hits.
                plane.PositionX = 2;
                game.Step(Keys.A);
                game.Step(Keys.A);
                Assert.Equal(0, plane.PositionX);
                Assert.Equal(2, hits);

                for (int frame = 0; frame < 5; frame++)
                {
                    game.Step(Keys.Space);
                }
                // Five frames cover exactly 100 ms, so one bullet.
                Assert.Equal(1, Count("FlamingBullet"));
                for (int frame = 0; frame < 100; frame++)
                {
                    game.Step();
                }
                // 100 frames are 2 s, in which a bullet at 400 px/s travels 800 px, out of the
                // view.
                Assert.Equal(0, Count("FlamingBullet"));

                // The camera has scrolled up past the plane's start: the plane is held at its bottom,
                // as the bounds were reset after the camera's last move.
                Rectangle view = SceneManager.ActiveScene.ActiveCameras[0].BoundingRect;
                // A range of 0 to 1 allows for item positions being cut to whole pixels in
                // BoundingRect.
                Assert.InRange(plane.BoundingRect.Bottom - view.Bottom, 0, 1);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Level1PlaysMusicAtItsVolumeAndSoundsOnlyWhenOn(bool on)
        {
            // A static setting, set back after the test.
            GlobalGameData.MusicVolume = 0.5f;
            using (var game = StartLevel1(on))
            {
                Assert.Equal(on ? MediaState.Playing : MediaState.Stopped, MediaPlayer.State);
                if (on)
                {
                    Assert.Equal(0.5f, MediaPlayer.Volume);
                }
                var content = new RecordingContent(game.Services);
                GlobalGameData.ContentManager = content;
                for (int frame = 0; frame < 5; frame++)
                {
                    game.Step(Keys.Space);
                }
                // Five frames of Space fire one shot, so one laser load when sound is on and none
                // when it is off.
                Assert.Equal(on ? 1 : 0, content.Loaded.Count);
            }
            GlobalGameData.MusicVolume = 1f;
        }

        [Fact]
        public void EscapeUnloadsTheSceneThenEndsTheGame()
        {
            using (var game = StartLevel1())
            {
                game.Step(Keys.Escape);
                // Escape does not end the game in the frame it is pressed. The following frame
                // unloads the scene and stops the music, and Exiting is raised only by the frame
                // after that.
                Assert.False(game.Exited);
                game.Step();
                Assert.Null(SceneManager.ActiveScene);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                game.RunOneFrame();
                Assert.True(game.Exited);
            }
        }

        /// <summary>
        /// A sprite kept within custom bounds of 0..800 by 0..600, registered in a new scene of its
        /// own.
        /// </summary>
        private static Sprite Bounded(OutOfBoundsAction action, int x, int y, int width, int height)
        {
            var item = new Sprite { Position = new Vector2(x, y), BoundingRectSize = new Point(width, height) };
            item.AddComponent(new BoundsComponent { btBoundsType = BoundsType.CustomBounds, Bounds = new Rectangle(0, 0, 800, 600), OutOfBoundsAction = action });
            new IceScene().RegisterSceneItem(item);
            return item;
        }

        /// <summary>
        /// Traced cases: x -10 goes to 0. x 750 with width 64 goes to 800 - 64 = 736. y 550 goes to
        /// 600 - 64 = 536. A sprite 900 wide cannot fit, so it is right-aligned at 800 - 900 =
        /// -100.
        /// </summary>
        [Theory]
        [InlineData(-10, 100, 64, 0, 100)]
        [InlineData(750, 100, 64, 736, 100)]
        [InlineData(100, -10, 64, 100, 0)]
        [InlineData(100, 550, 64, 100, 536)]
        [InlineData(-50, 100, 900, -100, 100)]
        public void PreventPutsAnItemBackOnEachSideAndAWideOneRightAligned(int x, int y, int width, int expectedX, int expectedY)
        {
            Sprite item = Bounded(OutOfBoundsAction.Prevent, x, y, width, 64);
            item.GetComponent<BoundsComponent>().Update(0);
            Assert.Equal(new Vector2(expectedX, expectedY), item.Position);
        }

        [Fact]
        public void AnotherItemsCustomBoundsLeaveAnItemsOwnAlone()
        {
            // The other item's 100 by 100 bounds would move this item further, but it still ends
            // at 736 within its own 800 width.
            Sprite item = Bounded(OutOfBoundsAction.Prevent, 750, 100, 64, 64);
            var other = new Sprite();
            other.AddComponent(new BoundsComponent { btBoundsType = BoundsType.CustomBounds, Bounds = new Rectangle(0, 0, 100, 100) });
            new IceScene().RegisterSceneItem(other);
            item.GetComponent<BoundsComponent>().Update(0);
            Assert.Equal(new Vector2(736, 100), item.Position);
        }

        /// <summary>
        /// Cases: at y -70, a 64-high item ends at -6, wholly above, so it is destroyed and hit. At
        /// y -10 it is partly visible, so it is kept but hit. At (736, 536) its edges lie exactly
        /// on 800 and 600, which count as inside, so there is no hit.
        /// </summary>
        [Theory]
        [InlineData(100, -70, true, true)]
        [InlineData(100, -10, false, true)]
        [InlineData(736, 536, false, false)]
        public void DestroyWhenOffCameraKeepsAPartlyVisibleItemAndCountsTheEdgeInside(int x, int y, bool destroyed, bool hit)
        {
            // A current scene is set because the item is checked against the game's camera view
            // rather than only its own bounds.
            MainGame.CurrentScene = new MenuScene(MainGame.SplashIntroSceneName);
            Sprite item = Bounded(OutOfBoundsAction.DestroyWhenOffCamera, x, y, 64, 64);
            bool wasHit = false;
            item.GetComponent<BoundsComponent>().BoundsHit += (sender, args) => wasHit = true;
            item.GetComponent<BoundsComponent>().Update(0);
            Assert.Equal(destroyed, item.MarkForDelete);
            Assert.Equal(hit, wasHit);
        }
    }
}
