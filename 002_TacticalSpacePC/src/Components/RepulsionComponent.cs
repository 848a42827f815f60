/*
 * Pushes nearby projectiles away from its owner and keeps an optional aura sprite on the owner.
 * Each enabled Update moves the aura to the owner's position, then scans every item in the owner's
 * scene. Projectiles within EffectRadius that have a VelocityComponent get GravityEffect's pull
 * applied with a negative power, which turns it into a push. The aura is marked for deletion when
 * the component is unregistered.
 */
using System;
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using IceCream.Modules;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Drawables;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("RepulsionComponent")]
    public class RepulsionComponent : IceComponent
    {
        [IceComponentProperty("Repulsion Power")]
        public float RepulsionPower { get; set; }

        [IceComponentProperty("Effect Radius")]
        public float EffectRadius { get; set; }

        /// <summary>
        /// Has no component property attribute and is assigned from outside; CopyValuesTo leaves it
        /// alone.
        /// </summary>
        public SceneItem AuraSprite { get; set; }

        public RepulsionComponent()
        {
            RepulsionPower = 0;
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void OnUnRegister()
        {
            if (AuraSprite != null)
            {
                AuraSprite.MarkForDelete = true;
            }
            base.OnUnRegister();
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is RepulsionComponent)
            {
                var c = target as RepulsionComponent;
                // The aura is not copied; it belongs to the owner.
                c.RepulsionPower = this.RepulsionPower;
                c.EffectRadius = this.EffectRadius;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
                if (AuraSprite != null)
                {
                    AuraSprite.Position = Owner.Position;
                }
                foreach (SceneItem si in Owner.SceneParent.SceneItems)
                {
                    if (GravityEffect.IsProjectileValidForGravityEffect(si, Owner.Position, EffectRadius))
                    {
                        var velocityCom = si.GetComponent<VelocityComponent>();
                        if (null != velocityCom)
                        {
                            // Math.Abs(...) * -1 makes the power negative whatever sign
                            // RepulsionPower has. Example: EffectRadius 200, distance 50 and power
                            // 3 give 200 / 50 * -3 = -12, so 12 units of speed away from the
                            // owner, with each axis clamped to ±500.
                            GravityEffect.ApplyGravityEffect(si, Owner.Position, velocityCom, EffectRadius, Math.Abs(RepulsionPower) * -1);
                            if(TsGameData.DrawGravityLineDebug)
                            {
                                PointToPoint.DrawLineFromItemToItem(Owner, si);
                            }
                        }
                    }
                }
            }
        }
    }
}
