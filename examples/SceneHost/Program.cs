// The example plays the engine editor's part: it supplies, through the stand-in's scene source, the
// scenes that each game loads by name (only what the code looks up or needs to run), then starts the
// game named on the command line through that game's own Program.Main.
extern alias Game1945;
using System;
using IceCream;
using IceCream.Components;
using IceCream.SceneItems;
using Microsoft.Xna.Framework;

namespace SceneHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            IceCream1945Scenes.Supply();
            TacticalSpaceScenes.Supply();
            Type game = args.Length > 0 && args[0] == "TacticalSpacePC" ? typeof(TacticalSpacePC.TacticalSpace) : typeof(Game1945::IceCream1945.MainGame);
            game.Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        public static T Item<T>(string name, float x, float y, int width, int height, params IceComponent[] components) where T : SceneItem, new()
        {
            var item = new T { Name = name, Position = new Vector2(x, y), BoundingRectSize = new Point(width, height) };
            foreach (IceComponent component in components)
            {
                item.AddComponent(component);
            }
            return item;
        }

        public static IceScene Scene(Rectangle view, params SceneItem[] items)
        {
            var scene = new IceScene();
            scene.ActiveCameras.Add(Item<Camera>("Camera", view.X, view.Y, view.Width, view.Height));
            scene.SceneItems.AddRange(items);
            return scene;
        }
    }
}
