/*
 * Keeps a scene item inside a rectangular region, or removes it once it has left that region.
 * OnRegister picks the region: the fixed Bounds property, or the first active camera's rectangle,
 * which ResetScreenBounds captures into a static field shared by all instances. On each Update,
 * camera-mode instances re-read that shared field, and OutOfBounds tests whether any edge of the
 * owner pokes out. If one does, BoundsHit is raised and the owner is then either clamped back in
 * or destroyed when it is wholly outside.
 */
using System;
using IceCream.Attributes;
using IceCream.Components;
using IceCream.SceneItems;
using Microsoft.Xna.Framework;

namespace IceCream1945.Components
{
    [IceComponent("BoundsComponent")]
    public class BoundsComponent : IceComponent
    {
        #region Variables and Properties

        [IceComponentProperty("Check for which bounds?:")]
        public BoundsType btBoundsType { get; set; }

        [IceComponentProperty("What to do when going out of bounds:")]
        public OutOfBoundsAction OutOfBoundsAction { get; set; }

        [IceComponentProperty("(if using CustomBounds) Boundary: ")]
        public Rectangle Bounds { get; set; }


        /// <summary>
        /// The rectangle this instance checks against: its own Bounds, or the camera's.
        /// </summary>
        private Rectangle _screenBounds;

        /// <summary>
        /// Shared by every CameraBounds instance; ResetScreenBounds overwrites it from the active camera.
        /// </summary>
        private static Rectangle _cameraBounds;
        #endregion

        #region Events and Delegates

        /// <summary>
        /// Explicit accessors wrap a private field so that FireBoundsHit can invoke the handlers
        /// directly.
        /// </summary>
        private event EventHandler _boundsHit;
        public event EventHandler BoundsHit
        {
            add { _boundsHit += value; }
            remove { _boundsHit -= value; }
        }

        #endregion

        #region Constructors

        public BoundsComponent()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the three designer settings; _screenBounds is left alone and is set by
        /// OnRegister.
        /// </summary>
        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);
            // Cast target object
            BoundsComponent component = target as BoundsComponent;

            // Copy local variables
            component.btBoundsType = btBoundsType;
            component.Bounds = Bounds;
            component.OutOfBoundsAction = OutOfBoundsAction;
        }

        public override void OnRegister()
        {
            // Custom bounds are captured once here; Update does not re-read Bounds, so later
            // changes to it take effect only at the next registration.
            if (btBoundsType == BoundsType.CustomBounds)
            {
                _screenBounds = Bounds;
            }
            else if (btBoundsType == BoundsType.CameraBounds)
            {
                // Reads ActiveCameras[0] of the active scene, so a camera must exist by the time a
                // camera-mode item registers.
                ResetScreenBounds();
            }


            Enabled = true;
        }

        public override void Update(float elapsedTime)
        {
            // Picks up whatever the latest ResetScreenBounds call wrote; the camera itself is not
            // queried here.
            if (btBoundsType == BoundsType.CameraBounds)
            {
                _screenBounds = _cameraBounds;
            }
            if (OutOfBounds())
            {
                // Raised on every frame the owner is at least partly outside, before any clamping
                // or destruction.
                FireBoundsHit();
                if (OutOfBoundsAction == OutOfBoundsAction.Prevent)
                {
                    // The right check runs after the left one, so an owner wider than the region
                    // ends up right-aligned. Example: region 0..800, width 50, right edge at 820
                    // gives PositionX = 750.
                    if (Owner.BoundingRect.Left < _screenBounds.Left)
                    {
                        Owner.PositionX = _screenBounds.Left;
                    }
                    if (Owner.BoundingRect.Right > _screenBounds.Right)
                    {
                        Owner.PositionX = (_screenBounds.Right - Owner.BoundingRectSize.X);
                    }

                    // Bottom is handled before top, so an owner taller than the region ends up
                    // top-aligned. Example: region 0..600, height 40, bottom at 610 gives
                    // PositionY = 560.
                    if (Owner.BoundingRect.Bottom > _screenBounds.Bottom)
                    {
                        Owner.PositionY = (_screenBounds.Bottom - Owner.BoundingRectSize.Y);
                    }

                    if (Owner.BoundingRect.Top < _screenBounds.Top)
                    {
                        Owner.PositionY = _screenBounds.Top;
                    }
                }
                else if (OutOfBoundsAction == OutOfBoundsAction.DestroyWhenOffCamera)
                {
                    // Each test needs both opposite edges past the line, so the item must be
                    // entirely outside on one side and a partly visible item survives. Example:
                    // screen top 0, item top -30 and bottom 10 gives outTop false.
                    bool outTop = Owner.BoundingRect.Top < _screenBounds.Top && Owner.BoundingRect.Bottom < _screenBounds.Top;
                    bool outLeft = Owner.BoundingRect.Left < _screenBounds.Left && Owner.BoundingRect.Right < _screenBounds.Left;
                    bool outRight = Owner.BoundingRect.Right > _screenBounds.Right && Owner.BoundingRect.Left > _screenBounds.Right;
                    bool outBottom = Owner.BoundingRect.Bottom > _screenBounds.Bottom && Owner.BoundingRect.Top > _screenBounds.Bottom;

                    if (outTop || outLeft || outBottom || outRight)
                    {
                        MainGame.CurrentScene.DestroySceneItem(Owner);
                    }
                }
            }


        }


        private void FireBoundsHit()
        {
            if (_boundsHit != null)
                _boundsHit(this, EventArgs.Empty);
        }

        private bool OutOfBounds()
        {

            // Comparisons are inclusive, so an edge lying exactly on the boundary counts as
            // inside.
            if (Owner.BoundingRect.Left >= _screenBounds.Left && Owner.BoundingRect.Right <= _screenBounds.Right && Owner.BoundingRect.Bottom <= _screenBounds.Bottom && Owner.BoundingRect.Top >= _screenBounds.Top)
            {
                return false;
            }

            return true;
        }

        public static void ResetScreenBounds()
        {
            // Overwrites the static field for every camera-mode instance, and each one sees the
            // new rectangle on its next Update.
            _cameraBounds = IceCream.SceneManager.ActiveScene.ActiveCameras[0].BoundingRect;
        }
        #endregion

    }

    public enum BoundsType
    {
        CustomBounds, //why? b/c user specified
        CameraBounds //why? b/c it moves around all time
    }

    public enum OutOfBoundsAction
    {
        Prevent,
        DestroyWhenOffCamera
    }
}
