/*
 * Draws a salmon line of width 3 between the positions of two scene items, for gravity debugging.
 */
using IceCream;
using IceCream.Drawing;
using Microsoft.Xna.Framework;
using TacticalSpacePC.Modules;

namespace TacticalSpacePC.Drawables
{
    public static class PointToPoint
    {
        public static void DrawLineFromItemToItem(SceneItem one, SceneItem two)
        {
            DrawingManager.DrawLine(6, one.Position, two.Position, 3, Color.Salmon);
        }
    }
}
