/*
 * Sets up an enemy-plane component that enables itself on registration, and whose constructor
 * fixes a shot interval of 3 and a maximum of 2 shots. Update returns at once while the component
 * is disabled.
 */
using IceCream.Attributes;
using IceCream.Components;

namespace IceCream1945.Components
{
    [IceComponent("EnemyPlaneAIComponent")]
    public class EnemyPlaneAIComponent : IceComponent
    {
        int ShotIntervalSeconds;
        int MaxShots;

        public EnemyPlaneAIComponent()
        {
            ShotIntervalSeconds = 3;
            MaxShots = 2;
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

        }

        public override void Update(float elapsedTime)
        {
            if (Enabled == false) return;

            
        }

        private void ModifyScale(float elapsedTime)
        {
            
        }

        private void ModifyRotation(float elapsedTime)
        {
            
        }

    }

    public enum TestType
    {
        Rotate,
        Scale
    }
}
