/*
 * Deletes its owner after a set number of seconds, counting either always or only while no camera
 * can see the owner. On the first counted frame, Update creates a timer. Each counted frame after
 * that, it asks the timer whether SecondsUntilDelete * 1000 milliseconds have passed, and if so it
 * marks the owner for deletion. In off-screen mode a visible frame clears the started flag, so the
 * next hidden frame starts a new timer and counting begins again from zero.
 */
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using IceCream.Modules;
using IceCream.Utility;
using TacticalSpacePC.Components;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("DurationComponent")]
    public class DurationComponent : IceComponent
    {
        /// <summary>
        /// A new timer is created each time counting starts or restarts, and it is only read once
        /// _timerStarted is true.
        /// </summary>
        private IceTimer _deleteTimer;
        private bool _timerStarted;

        [IceComponentProperty("Number of seconds until deletion")]
        public int SecondsUntilDelete { get; set; }

        [IceComponentProperty("Only count when the scene item is off-screen")]
        public bool DurationOnlyOffScreen { get; set; }

        public DurationComponent()
        {
            SecondsUntilDelete = 0;
        }

        public override void OnRegister()
        {
            Enabled = true;
            _timerStarted = false;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is DurationComponent)
            {
                var c = target as DurationComponent;
                c.SecondsUntilDelete = SecondsUntilDelete;
                c.DurationOnlyOffScreen = DurationOnlyOffScreen;
            }
        }

        public override void Update(float elapsedTime)
        {
            if(Enabled)
            {
                if (!DurationOnlyOffScreen || (DurationOnlyOffScreen && !Owner.SceneParent.IsSceneItemVisibleToAnyCamera(Owner)))
                {
                    if (!_timerStarted)
                    {
                        _deleteTimer = new IceTimer();
                        _timerStarted = true;
                    }
                    // Example: SecondsUntilDelete = 3 asks the timer for 3000 ms.
                    if (_deleteTimer.Stopwatch(SecondsUntilDelete * 1000))
                    {
                        Owner.MarkForDelete = true;
                    }
                }
                else if (_timerStarted)
                {
                    _timerStarted = false;
                }
            }
        }
    }
}
