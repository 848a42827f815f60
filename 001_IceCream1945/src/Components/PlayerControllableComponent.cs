/*
 * Moves the owning scene item from keyboard input on each Update, using a key set chosen by
 * Playerindex. Player one steers with W, A, S and D, fires a copy of the FlamingBullet item with
 * Space and drops a copy of the Bomb item with Left Shift, each throttled by its own IceTimer.
 * Player two steers with the arrow keys only. Escape sets the shared quit flag, which MainGame
 * reads on its next Update to unload the scene and exit.
 */
using IceCream.Attributes;
using IceCream.Components;
using IceCream.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using IceCream.SceneItems;
using IceCream.Utility;
using TacticalSpacePC.Components;
using IceCream1945.Global;

namespace IceCream1945.Components
{
    [IceComponent("PlayerControllableComponent")]
    public class PlayerControllableComponent : IceComponent
    {
        [IceComponentProperty("PlayerIndex")]
        public PlayerIndex Playerindex { get; set; }

        [IceComponentProperty("Velocity")]
        public Vector2 Velocity { get; set; }

        /// <summary>
        /// Separate timers keep the bullet and bomb rate limits independent of each other.
        /// </summary>
        IceTimer BulletTimer = new IceTimer();
        IceTimer BombTimer = new IceTimer();
        public PlayerControllableComponent()
        {
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);
            // Cast target object
            PlayerControllableComponent component = target as PlayerControllableComponent;

            // Copy local variables
            component.Playerindex = this.Playerindex;
            component.Velocity = this.Velocity;
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void Update(float elapsedTime)
        {
            if (Playerindex == PlayerIndex.One)
            {
                if (InputCore.IsKeyDown(Keys.W)) //up
                {
                    // Velocity is a fixed step per Update and elapsedTime is not applied, so
                    // distance per second follows the update rate, which MainGame leaves variable.
                    Owner.PositionY -= Velocity.Y;
                }
                if (InputCore.IsKeyDown(Keys.S)) //down
                {
                    Owner.PositionY += Velocity.Y;
                }
                if (InputCore.IsKeyDown(Keys.A)) //left
                {
                    Owner.PositionX -= Velocity.X;
                }
                if (InputCore.IsKeyDown(Keys.D)) //right
                {
                    Owner.PositionX += Velocity.X;
                }
                // The timer test is on the left of &&, so it is evaluated on every update whether
                // or not Space is held.
                if (BulletTimer.Stopwatch(100) && InputCore.IsKeyDown(Keys.Space)) //fire
                {
                    var bullet = Owner.SceneParent.CreateCopy<AnimatedSprite>("FlamingBullet");
                    bullet.Visible = true;
                    bullet.Position = Owner.Position;
                    // Offsets the spawn point right by half the owner's width.
                    bullet.PositionX += Owner.BoundingRectSize.X * 0.5f;
                    var velcomp = bullet.GetComponent<VelocityComponent>();
                    // The copy is made visible, positioned and has its VelocityComponent enabled
                    // before RegisterSceneItem, so it enters the scene fully set up.
                    velcomp.Enabled = true;
                    Owner.SceneParent.RegisterSceneItem(bullet);
                    Sound.Play(Sound.Laser_Shoot_Player);
                }
                if (BombTimer.Stopwatch(100) && InputCore.IsKeyDown(Keys.LeftShift)) //bomb
                {
                    var bomb = Owner.SceneParent.CreateCopy<Sprite>("Bomb");
                    bomb.Visible = true;
                    bomb.Position = Owner.Position;
                    bomb.PositionX += Owner.BoundingRectSize.X * 0.5f;
                    Owner.SceneParent.RegisterSceneItem(bomb);
                }
            }
            else if (Playerindex == PlayerIndex.Two)
            {
                if (InputCore.IsKeyDown(Keys.Up)) //up
                {
                    Owner.PositionY -= Velocity.Y;
                }
                if (InputCore.IsKeyDown(Keys.Down)) //down
                {
                    Owner.PositionY += Velocity.Y;
                }
                if (InputCore.IsKeyDown(Keys.Left)) //left
                {
                    Owner.PositionX -= Velocity.X;
                }
                if (InputCore.IsKeyDown(Keys.Right)) //right
                {
                    Owner.PositionX += Velocity.X;
                }
            }

            // Checked for every player index, so Escape quits from either player's component.
            if (InputCore.IsKeyDown(Keys.Escape))
            {
                GlobalGameData.ShouldQuit = true;
            }
        }
    }
}
