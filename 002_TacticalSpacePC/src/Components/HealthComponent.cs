/*
 * Turns health reaching a threshold into a one-time death. Once CurrentHealth is at or below
 * DeathHealth, Update marks the owner for deletion and queues a faction-specific death message
 * that carries the owner. Damage is subtracted from CurrentHealth by the collision handling, and
 * this component only sees the result on its next enabled Update.
 */
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;
using IceCream.Modules;
using IceCream.Services;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("HealthComponent")]
    public class HealthComponent : IceComponent
    {

        [IceComponentProperty("Max Health")]
        public int MaxHealth { get; set; }

        [IceComponentProperty("Current Health")]
        public int CurrentHealth { get; set; }

        [IceComponentProperty("Death Health")]
        public int DeathHealth { get; set; }
        
        /// <summary>
        /// Makes the death handling run once; it is neither copied by CopyValuesTo nor reset in
        /// OnRegister.
        /// </summary>
        bool _deathEventSignaled;

        public HealthComponent()
        {
            DeathHealth = 0;
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if(target is HealthComponent)
            {
                var c = target as HealthComponent;
                c.MaxHealth = this.MaxHealth;
                c.CurrentHealth = this.CurrentHealth;
                c.DeathHealth   = this.DeathHealth;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
                // Example: with CurrentHealth 10 and DeathHealth 0, a hit of 10 leaves 0 <= 0, so
                // the owner dies; a DeathHealth above zero makes death come earlier.
                if(CurrentHealth <= DeathHealth && !_deathEventSignaled)
                {
                    _deathEventSignaled = true;

                    Owner.MarkForDelete = true;
                    // Owners whose faction is neither Enemy nor Player are still deleted, just
                    // without a message.
                    if(Owner.FactionId == (int)CollisionManager.FactionTypes.Enemy)
                    {
                        Messenger.GetInstance().QueueMessage(TS_MessageType.EnemyDeath.ToString(), Owner);
                    }
                    else if (Owner.FactionId == (int)CollisionManager.FactionTypes.Player)
                    {
                        Messenger.GetInstance().QueueMessage(TS_MessageType.PlayerDeath.ToString(), Owner);
                    }
                }
            }
        }

        public static HealthComponent Generate(int maxHealth, int currentHealth, int deathHealth = 0)
        {
            return new HealthComponent
            {
                MaxHealth = maxHealth,
                CurrentHealth = currentHealth,
                DeathHealth  = deathHealth
            };
        }
    }
}
