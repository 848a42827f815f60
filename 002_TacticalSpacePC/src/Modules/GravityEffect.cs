using System;
using IceCream;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Components;

namespace TacticalSpacePC.Modules
{
    /// <summary>
    /// Shared code for the pull and push fields.
    /// </summary>
    public static class GravityEffect
    {
        /// <summary>
        /// The cap applies to each axis on both sides.
        /// </summary>
        private const float MAX_SPEED = 500f;

        public static bool IsProjectileValidForGravityEffect(SceneItem si, Vector2 ownerPosition, float effectRadius)
        {
            if (si.FactionId != (int)CollisionManager.FactionTypes.PlayerProjectile &&
                    si.FactionId != (int) CollisionManager.FactionTypes.EnemyProjectile)
            {
                // Only projectiles are affected; ships and planets are not moved.
                return false;
            }
            //Find the distance
            if ((ownerPosition - si.Position).Length() > effectRadius)
            {
                return false;
            }
            return true;
        }

        public static void ApplyGravityEffect(SceneItem si, Vector2 ownerPosition, VelocityComponent velocityCom, float effectRadius, 
            float power)
        {
            Vector2 velocity = ownerPosition - si.Position;  // find vector V from P to C
            float dist = velocity.Length();

            //The closer the item is, the more the attraction
            float speed = effectRadius / dist * power;  // The closer the catellite is to the center (that is, the smaller the distance), 
                                                        // the faster. When the distance between P and C is equal to zero, 
                                                        // the velocity can potentially reach infinity, 
                                                        // but of course we will not exceed the maximum velocity allowed, 
            velocity.Normalize(); // convert velocity into a unit vector 
            Vector2 velocityChange = velocity * speed;        // multiply by the speed 
            
            var newVelocity=new Vector2(MathHelper.Clamp(velocityCom.Velocity.X + velocityChange.X, -MAX_SPEED, MAX_SPEED),
                MathHelper.Clamp(velocityCom.Velocity.Y + velocityChange.Y, -MAX_SPEED, MAX_SPEED));
            //Set it back
            velocityCom.Velocity = newVelocity;
        }
    }
}
