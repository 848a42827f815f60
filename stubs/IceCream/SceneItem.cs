// Stand-in for the IceCream engine: scene items and the kinds of item the games use. Position is
// the top-left corner of BoundingRect.
using System;
using System.Collections.Generic;
using System.Linq;
using IceCream.Components;
using Microsoft.Xna.Framework;

namespace IceCream
{
    public class SceneItem
    {
        private List<IceComponent> _components = new List<IceComponent>();

        public string Name { get; set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; } = Vector2.One;
        public bool Visible { get; set; } = true;
        public Point BoundingRectSize { get; set; }
        public int FactionId { get; set; }
        public bool MarkForDelete { get; set; }
        public SceneItem CompositeEntity { get; set; }
        public IceScene SceneParent { get; internal set; }

        internal IList<IceComponent> Components
        {
            get { return _components; }
        }

        public float PositionX
        {
            get { return Position.X; }
            set { Position = new Vector2(value, Position.Y); }
        }

        public float PositionY
        {
            get { return Position.Y; }
            set { Position = new Vector2(Position.X, value); }
        }

        public Rectangle BoundingRect
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, BoundingRectSize.X, BoundingRectSize.Y); }
        }

        public T GetComponent<T>() where T : IceComponent
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public void AddComponent(IceComponent component)
        {
            component.Owner = this;
            _components.Add(component);
        }

        internal virtual void Update(float elapsedSeconds)
        {
        }

        /// <summary>
        /// A new, unregistered item of the same kind and values, each component copied through its
        /// own CopyValuesTo.
        /// </summary>
        internal SceneItem Copy()
        {
            var copy = (SceneItem)MemberwiseClone();
            copy._components = new List<IceComponent>();
            foreach (IceComponent component in _components)
            {
                var target = (IceComponent)Activator.CreateInstance(component.GetType());
                component.CopyValuesTo(target);
                copy.AddComponent(target);
            }
            return copy;
        }
    }
}

namespace IceCream.SceneItems
{
    public class Sprite : SceneItem
    {
    }

    /// <summary>
    /// With no frames to play, its animation ends after a short fixed time.
    /// </summary>
    public class AnimatedSprite : Sprite
    {
        private const float AnimationSeconds = 0.5f;
        private float _playedSeconds;

        public bool DestroyOnEnd { get; set; }

        internal override void Update(float elapsedSeconds)
        {
            _playedSeconds += elapsedSeconds;
            if (DestroyOnEnd && _playedSeconds >= AnimationSeconds)
            {
                MarkForDelete = true;
            }
        }
    }

    public class TextItem : SceneItem
    {
        public string Text { get; set; }
    }

    public class Camera : SceneItem
    {
    }
}
