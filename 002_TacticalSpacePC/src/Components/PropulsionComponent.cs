/*
 * Speeds its owner up along the direction it is already moving. Each enabled Update reads the
 * owner's VelocityComponent and adds a push of Force * 0.05 along the normalized velocity. The
 * push is added once per call and does not scale with elapsedTime.
 */
using System;
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;
using IceCream.Modules;
using TacticalSpacePC.Components;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("PropulsionComponent")]
    public class PropulsionComponent : IceComponent
    {
        /// <summary>
        /// Running total of the push added since OnRegister reset it to zero.
        /// </summary>
        private float _forceApplied;

        [IceComponentProperty("Amount of energy")]
        public int Force { get; set; }

        public PropulsionComponent()
        {
        }

        public override void OnRegister()
        {
            Enabled = true;
            _forceApplied = 0;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is PropulsionComponent)
            {
                var c = target as PropulsionComponent;
                c.Force = this.Force;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
                //Force = force * duration
                VelocityComponent vel = Owner.GetComponent<VelocityComponent>();
                // Without a velocity, or at rest, there is no direction to push along.
                if(null != vel && vel.Velocity != Vector2.Zero)
                {
                    // Vector2 is a struct, so this is a copy; the owner's velocity only changes
                    // when the sum is assigned back below.
                    var direction = vel.Velocity;
                    //Get the direction of the velocity component
                    direction.Normalize();
                    // Example: Force 20 gives 1, so velocity (3,4) normalizes to (0.6,0.8) and
                    // becomes (3.6,4.8). A negative Force pushes against the motion.
                    var effect = Force * 0.05f;
                    _forceApplied += effect;
                    
                    direction *= effect;

                    vel.Velocity += direction;
                }
            }
        }

        public static PropulsionComponent Generate(int force)
        {
            return new PropulsionComponent
            {
                Force  = force
            };
        }
    }
}
