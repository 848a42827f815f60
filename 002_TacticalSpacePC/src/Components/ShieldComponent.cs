/*
 * Holds how much damage a shield can still absorb and removes its owner once that runs out. The
 * collision handling subtracts damage from AbsorptionRemaining instead of from health. Update
 * keeps the optional aura sprite on the owner, and when the remaining amount is zero or below it
 * marks the owner for deletion once. The aura is marked for deletion when the component is
 * unregistered.
 */
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("ShieldComponent")]
    public class ShieldComponent : IceComponent
    {
        [IceComponentProperty("How much damage the shield can absorb")]
        public int AbsorptionStrength { get; set; }

        [IceComponentProperty("How much absorb power is left")]
        public int AbsorptionRemaining { get; set; }

        bool _deathEventSignaled;

        public SceneItem AuraSprite { get; set; }

        public ShieldComponent()
        {
            AbsorptionStrength = 0;
            // If both values are left at 0, the first enabled Update already deletes the owner, so
            // AbsorptionRemaining has to be set above zero.
            AbsorptionRemaining = 0;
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

            if (target is ShieldComponent)
            {
                var c = target as ShieldComponent;
                c.AbsorptionStrength = this.AbsorptionStrength;
                c.AbsorptionRemaining = this.AbsorptionRemaining;
            }
        }

        public override void Update(float elapsedTime)
        {
            if(Enabled)
            {
                if (AuraSprite != null)
                {
                    AuraSprite.Position = Owner.Position;
                }
                if (AbsorptionRemaining <= 0 && !_deathEventSignaled)
                {
                    _deathEventSignaled = true;
                    Owner.MarkForDelete = true;
                }
            }
        }
    }
}
