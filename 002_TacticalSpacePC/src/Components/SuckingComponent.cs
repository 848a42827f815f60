/*
 * Pulls nearby projectiles toward its owner and keeps an optional aura sprite on the owner. Each
 * enabled Update moves the aura to the owner, then checks every item in the owner's scene.
 * Projectiles within EffectRadius that have a VelocityComponent get their velocity changed by
 * GravityEffect, with SuckingPower passed as given. The aura is marked for deletion on
 * unregistering.
 */
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using IceCream.Modules;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Drawables;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("SuckingComponent")]
    public class SuckingComponent : IceComponent
    {
        [IceComponentProperty("Sucking Power")]
        public float SuckingPower { get; set; }

        [IceComponentProperty("Effect Radius")]
        public float EffectRadius { get; set; }

        public SceneItem AuraSprite { get; set; }

        public SuckingComponent()
        {
            SuckingPower = 0;
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void OnUnRegister()
        {
            if(AuraSprite != null)
            {
                AuraSprite.MarkForDelete = true;
            }
            base.OnUnRegister();
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is SuckingComponent)
            {
                var c = target as SuckingComponent;
                // The aura is not copied; it belongs to the owner.
                c.SuckingPower = this.SuckingPower;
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
                            // The change grows as the projectile gets closer: EffectRadius 200,
                            // distance 50 and power 3 give 200 / 50 * 3 = 12 units toward the
                            // owner per update, with each axis clamped to ±500. A negative
                            // SuckingPower pushes instead of pulling.
                            GravityEffect.ApplyGravityEffect(si, Owner.Position, velocityCom, EffectRadius, SuckingPower);
                            // Debug aid that draws a line from the owner to each affected
                            // projectile.
                            if (TsGameData.DrawGravityLineDebug)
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
