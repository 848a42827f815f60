/*
 * Marks a scene item as one menu entry, holding the scene it leads to and its place in the order.
 * The menu state collects these components and sorts them by ItemSequence. On selection it pushes
 * a play state for LinkedSceneName, or quits when that name is "exit" in any letter case; Update
 * does no work.
 */
using IceCream;
using IceCream.Attributes;
using IceCream.Components;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Components
{
    [IceComponent("MenuElementComponent")]
    public class MenuElementComponent : IceComponent
    {
        [IceComponentProperty("Linked scene name")]
        public string LinkedSceneName { get; set; }

        [IceComponentProperty("Sequence number")]
        public int ItemSequence { get; set; }

        public MenuElementComponent()
        {
        }

        public override void OnRegister()
        {
            Enabled = true;
        }

        public override void CopyValuesTo(object target)
        {
            base.CopyValuesTo(target);

            if (target is MenuElementComponent)
            {
                var c = target as MenuElementComponent;
                c.LinkedSceneName = this.LinkedSceneName;
                c.ItemSequence = this.ItemSequence;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (Enabled)
            {
            }
        }

        /// <summary>
        /// ItemSequence stays 0, so entries built this way tie in the menu order.
        /// </summary>
        public static MenuElementComponent Generate(string linkedSceneName)
        {
            return new MenuElementComponent
            {
                LinkedSceneName = linkedSceneName
            };
        }
    }
}
