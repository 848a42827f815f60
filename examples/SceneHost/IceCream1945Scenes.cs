/*
 * Registers factories with SceneSource for the three scenes the IceCream1945 game loads. Splash
 * and Ending are only a camera, since MenuScene reads nothing from its scene, and Level1 builds
 * two player planes, three enemy planes and two templates. PlayScene ends the level once no item
 * has an EnemyPlaneAIComponent, so the three enemies here decide when Level1 is done.
 */
extern alias Game1945;
using Game1945::IceCream1945.Components;
using IceCream;
using IceCream.Modules;
using IceCream.SceneItems;
using Microsoft.Xna.Framework;
using BulletVelocity = Game1945::TacticalSpacePC.Components.VelocityComponent;

namespace SceneHost
{
    /// <summary>
    /// The scenes MainGame loads: Splash and Ending, and Level1.
    /// </summary>
    public static class IceCream1945Scenes
    {
        /// <summary>
        /// One 800 by 600 camera with its corner at 0,0 for every scene here; PlayScene then moves
        /// it up by 40 units each second.
        /// </summary>
        public static readonly Rectangle View = new Rectangle(0, 0, 800, 600);

        public static void Supply()
        {
            SceneSource.Supply(@"IceCream1945Content\Splash", () => Program.Scene(View));
            SceneSource.Supply(@"IceCream1945Content\Ending", () => Program.Scene(View));
            SceneSource.Supply(@"IceCream1945Content\Level1", Level1);
        }

        private static IceScene Level1()
        {
            IceScene scene = Program.Scene(View,
                Program.Item<Sprite>("Player1", 300, 500, 64, 64, Player(PlayerIndex.One), Bounds(OutOfBoundsAction.Prevent)),
                Program.Item<Sprite>("Player2", 440, 500, 64, 64, Player(PlayerIndex.Two), Bounds(OutOfBoundsAction.Prevent)),
                Program.Item<Sprite>("Enemy1", 100, 100, 48, 48, new EnemyPlaneAIComponent(), Bounds(OutOfBoundsAction.DestroyWhenOffCamera)),
                Program.Item<Sprite>("Enemy2", 380, 40, 48, 48, new EnemyPlaneAIComponent(), Bounds(OutOfBoundsAction.DestroyWhenOffCamera)),
                Program.Item<Sprite>("Enemy3", 650, 160, 48, 48, new EnemyPlaneAIComponent(), Bounds(OutOfBoundsAction.DestroyWhenOffCamera)));
            // The bullet's velocity type is TacticalSpacePC's VelocityComponent, reached through
            // the Game1945 alias; -400 on Y points it up the screen, the way PlayScene scrolls.
            scene.Templates.Add(Program.Item<AnimatedSprite>("FlamingBullet", 0, 0, 8, 16,
                new BulletVelocity { Velocity = new Vector2(0, -400) }, Bounds(OutOfBoundsAction.DestroyWhenOffCamera)));
            scene.Templates.Add(Program.Item<Sprite>("Bomb", 0, 0, 16, 16));
            return scene;
        }

        private static PlayerControllableComponent Player(PlayerIndex index)
        {
            return new PlayerControllableComponent { Playerindex = index, Velocity = new Vector2(4, 4) };
        }

        private static BoundsComponent Bounds(OutOfBoundsAction action)
        {
            return new BoundsComponent { btBoundsType = BoundsType.CameraBounds, OutOfBoundsAction = action };
        }
    }
}
