/*
 * Turns physics collisions into game damage based on faction. The static callback reduces each
 * collided part to its composite entity, orders the pair by FactionId and handles two cases. A
 * player projectile hitting an enemy damages the enemy's shield, or else its health, and spawns an
 * explosion. An enemy projectile hitting the player damages the player's health. Deletion after
 * death is left to the health and shield components on their next update.
 */
using Microsoft.Xna.Framework;
using IceCream;
using IceCream.Physics;
using IceCream.Components;
using TacticalSpacePC.Components;
using IceCream.SceneItems;

namespace TacticalSpacePC.Modules
{
    public class CollisionManager
    {
        /// <summary>
        /// While true, every collision is ignored.
        /// </summary>
        public static bool IsPaused { get; set; }

        public enum FactionTypes
        {
            /// <summary>
            /// The numbers matter: the callback sorts by FactionId, so each handled pair has the
            /// lower id first.
            /// </summary>
            Player = 1,
            PlayerProjectile = 2,
            Enemy = 3,
            EnemyProjectile = 4,
        }

        public static void CollisionComponent_CollisionCallback(object sender, CollisionEventArgs e)
        {
            if (IsPaused)
            {
                return;
            }
            var itemOne = e.CollidedSceneItemA;
            var itemTwo = e.CollidedSceneItemB;

            //Composite entity?
            ReduceFromComposite(ref itemOne);
            ReduceFromComposite(ref itemTwo);

            // Sorting makes the argument order irrelevant; with PlayerProjectile = 2 and Enemy =
            // 3, the projectile always lands in sceneItem1. Equal ids match neither case.
            var sceneItem1 = itemOne.FactionId < itemTwo.FactionId ? itemOne : itemTwo;
            var sceneItem2 = itemOne.FactionId < itemTwo.FactionId ? itemTwo : itemOne;
            //Something already hit, ignoore it
            if(sceneItem1.MarkForDelete || sceneItem2.MarkForDelete)
            {
                return;
            }
            //Collision between player projectile and enemy
            if (sceneItem1.FactionId == (int)FactionTypes.PlayerProjectile && sceneItem2.FactionId == (int)FactionTypes.Enemy)
            {
                sceneItem1.MarkForDelete = true;  //Remove missile
                var collisionComponent = sceneItem1.GetComponent<CollisionComponent>();
                if (collisionComponent == null)
                {
                    // A projectile without a CollisionComponent is removed with no damage and no
                    // explosion.
                    return;
                }
                //Is this enemy protected by a shield?
                var protect = sceneItem2.GetComponent<ShieldComponent>();
                if(null != protect)
                {
                    // The shield takes the whole hit and health is untouched, even when the hit
                    // exceeds what the shield has left.
                    protect.AbsorptionRemaining -= collisionComponent.AmountOfDamage;
                }
                else
                {
                    var healthComponent = sceneItem2.GetComponent<HealthComponent>();
                    if (healthComponent != null)
                    {
                        healthComponent.CurrentHealth -= collisionComponent.AmountOfDamage;
                    }
                }
                // The explosion is a copy of the scene's LargeExplosion1 item at half scale,
                // placed where the projectile was.
                var anim = sceneItem2.SceneParent.CreateCopy<AnimatedSprite>("LargeExplosion1");
                anim.Position = sceneItem1.Position;
                anim.Scale = new Vector2(0.5f, 0.5f);
                anim.DestroyOnEnd = true;
                sceneItem2.SceneParent.RegisterSceneItem(anim);
            }
            //Collision between player and enemy projectile
            else if (sceneItem1.FactionId == (int)FactionTypes.Player && sceneItem2.FactionId == (int)FactionTypes.EnemyProjectile)
            {
                sceneItem2.MarkForDelete = true;
                var collisionComponent = sceneItem2.GetComponent<CollisionComponent>();
                var healthComponent = sceneItem1.GetComponent<HealthComponent>();
                healthComponent.CurrentHealth -= collisionComponent.AmountOfDamage;
            }
        }

        private static void ReduceFromComposite(ref SceneItem item)
        {
            if (item.CompositeEntity != null)
            {
                item = item.CompositeEntity;
            }
        }
    }
}
