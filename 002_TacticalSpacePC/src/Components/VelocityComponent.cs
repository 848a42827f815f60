/*
 * Moves its owner by a constant velocity and can turn it to face the direction of travel. Each
 * enabled Update adds Velocity times elapsedTime to the position. When MatchRotationToVelocity is
 * on, it also sets the rotation to the velocity's angle; other components change Velocity between
 * updates.
 */
using System;
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;

namespace TacticalSpacePC.Components
{
    [IceComponent("VelocityComponent")]
    public class VelocityComponent : IceComponent
    {
        [IceComponentProperty("Velocity Vector")]
        public Vector2 Velocity { get; set; }

        /// <summary>
        /// OnRegister sets this to true, overriding any value set before registering.
        /// </summary>
        public bool MatchRotationToVelocity { get; set; }

        public VelocityComponent()
        {
            
        }

        public override void OnRegister()
        {
            Enabled = true;
            MatchRotationToVelocity = true;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is VelocityComponent)
            {
                var c = target as VelocityComponent;
                c.Velocity = this.Velocity;
                c.MatchRotationToVelocity = this.MatchRotationToVelocity;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
                Owner.PositionX += Velocity.X * elapsedTime;
                Owner.PositionY += Velocity.Y * elapsedTime;

                if (MatchRotationToVelocity)
                {
                    // Example: velocity (0,10) gives π/2; a zero velocity gives Atan2(0,0) = 0,
                    // which snaps the rotation back to 0.
                    double angle = Math.Atan2(Velocity.Y, Velocity.X);
                    Owner.Rotation = (float) angle;
                }
            }
        }

        public static VelocityComponent Generate(float vx, float vy)
        {
            return new VelocityComponent
                       {
                           Velocity = new Vector2(vx, vy)
                       };
        }
    }
}
