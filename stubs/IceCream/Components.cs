// Stand-in for the IceCream engine: the component base, the collision component and the editor's
// attributes.
using System;
using IceCream.Physics;

namespace IceCream.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IceComponentAttribute : Attribute
    {
        public IceComponentAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IceComponentPropertyAttribute : Attribute
    {
        public IceComponentPropertyAttribute(string description)
        {
        }
    }
}

namespace IceCream.Components
{
    public abstract class IceComponent
    {
        public SceneItem Owner { get; internal set; }
        public bool Enabled { get; set; }

        public virtual void OnRegister()
        {
        }

        public virtual void OnUnRegister()
        {
        }

        public virtual void Update(float elapsedSeconds)
        {
        }

        public virtual void CopyValuesTo(object target)
        {
            ((IceComponent)target).Enabled = Enabled;
        }
    }

    /// <summary>
    /// Raises CollisionCallback when its owner's bounding rect meets that of another registered item
    /// with a CollisionComponent.
    /// </summary>
    public class CollisionComponent : IceComponent
    {
        public int AmountOfDamage { get; set; }

        public event EventHandler<CollisionEventArgs> CollisionCallback;

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);
            ((CollisionComponent)target).AmountOfDamage = AmountOfDamage;
        }

        internal void RaiseCollision(SceneItem own, SceneItem other)
        {
            if (CollisionCallback != null)
            {
                CollisionCallback(this, new CollisionEventArgs { CollidedSceneItemA = own, CollidedSceneItemB = other });
            }
        }
    }
}

namespace IceCream.Physics
{
    public class CollisionEventArgs : EventArgs
    {
        public SceneItem CollidedSceneItemA { get; set; }
        public SceneItem CollidedSceneItemB { get; set; }
    }
}
