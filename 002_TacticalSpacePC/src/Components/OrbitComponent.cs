/*
 * Moves its owner around OrbitCenter at a steady angular rate. OnRegister turns StartingDegree
 * into the starting angle, and each Update advances that angle by RotationSpeed scaled with
 * elapsed time. Rotate then places the owner on a circle whose radius is its current distance from
 * the centre.
 */
using System;
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("OrbitComponent")]
    public class OrbitComponent : IceComponent
    {
        /// <summary>
        /// Absolute angle of the owner around the centre, in radians; it is set from StartingDegree
        /// only in OnRegister.
        /// </summary>
        private float _currentRadian;
        private float _fullCircleRadians;

        [IceComponentProperty("Where is the center of this orbit?")]
        public Vector2 OrbitCenter { get; set; }

        [IceComponentProperty("Orbit Radius")]
        public float OrbitRadius { get; set; }

        [IceComponentProperty("What degree are we starting on?")]
        public int StartingDegree { get; set; }

        [IceComponentProperty("Speed of Rotation")]
        public int RotationSpeed { get; set; }

        public OrbitComponent()
        {
            OrbitCenter = new Vector2(0, 0);
        }

        public override void OnRegister()
        {
            Enabled = true;
            _currentRadian = IceMath.DegreesToRadians(StartingDegree);
            _fullCircleRadians = IceMath.DegreesToRadians(360);
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is OrbitComponent)
            {
                var c = target as OrbitComponent;
                c.OrbitCenter = this.OrbitCenter;
                c.OrbitRadius = this.OrbitRadius;
                c.StartingDegree = this.StartingDegree;
                c.RotationSpeed = this.RotationSpeed;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
                // Example: RotationSpeed 50 and elapsedTime 0.02 add 50 * 0.01 * 0.02 = 0.01
                // radians.
                _currentRadian += (RotationSpeed*0.01f)*elapsedTime;
                // Only angles above one full turn are folded back; cos and sin give the same point
                // either way.
                if(_currentRadian > _fullCircleRadians)
                {
                    _currentRadian -= _fullCircleRadians;
                }

                Owner.Position = Rotate(_currentRadian, Owner.Position, OrbitCenter);
                
            }
        }

        /// <summary>
        /// The radius comes from where the owner already is, so it carries over from frame to
        /// frame, while the angle is absolute rather than added to the current one. Example: owner
        /// at (110,0), centre (10,0) and angle π/2 give radius 100 and (0,100) + (10,0) = (10,100).
        /// An owner sitting exactly on the centre stays there.
        /// </summary>
        public Vector2 Rotate(float angle, Vector2 currentPos, Vector2 centre)
        {
            double radius = Math.Sqrt(Math.Pow((currentPos.X - centre.X), 2) + Math.Pow((currentPos.Y - centre.Y), 2));

            var result = new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            return result + centre;
        }

    }
}
