// Stand-in for the IceCream engine: scenes and the scene manager. The editor's scene files are not
// part of the project: each scene comes from a source that the host supplies by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IceCream.Components;
using IceCream.Modules;
using IceCream.SceneItems;

namespace IceCream
{
    public class IceScene
    {
        public List<SceneItem> SceneItems { get; } = new List<SceneItem>();
        public List<Camera> ActiveCameras { get; } = new List<Camera>();

        /// <summary>
        /// Kept apart from the items in play: found by CreateCopy, never updated, drawn or collided.
        /// </summary>
        public List<SceneItem> Templates { get; } = new List<SceneItem>();

        public void RegisterSceneItem(SceneItem item)
        {
            item.SceneParent = this;
            SceneItems.Add(item);
            foreach (IceComponent component in item.Components)
            {
                component.OnRegister();
            }
        }

        public T GetSceneItem<T>(string name) where T : SceneItem
        {
            return SceneItems.OfType<T>().FirstOrDefault(i => i.Name == name);
        }

        public T CreateCopy<T>(string name) where T : SceneItem
        {
            return (T)Templates.First(i => i.Name == name).Copy();
        }

        public bool IsSceneItemVisibleToAnyCamera(SceneItem item)
        {
            return ActiveCameras.Any(c => c.BoundingRect.Intersects(item.BoundingRect));
        }

        internal void Update(float elapsedSeconds)
        {
            SceneItem[] items = SceneItems.ToArray();
            foreach (SceneItem item in items)
            {
                item.Update(elapsedSeconds);
                foreach (IceComponent component in item.Components.Where(c => c.Enabled).ToArray())
                {
                    component.Update(elapsedSeconds);
                }
            }

            SceneItem[] colliders = SceneItems.Where(i => i.GetComponent<CollisionComponent>() != null).ToArray();
            for (int a = 0; a < colliders.Length; a++)
            {
                for (int b = a + 1; b < colliders.Length; b++)
                {
                    if (colliders[a].BoundingRect.Intersects(colliders[b].BoundingRect))
                    {
                        colliders[a].GetComponent<CollisionComponent>().RaiseCollision(colliders[a], colliders[b]);
                        colliders[b].GetComponent<CollisionComponent>().RaiseCollision(colliders[b], colliders[a]);
                    }
                }
            }

            foreach (SceneItem item in SceneItems.Where(i => i.MarkForDelete).ToArray())
            {
                SceneItems.Remove(item);
                foreach (IceComponent component in item.Components)
                {
                    component.OnUnRegister();
                }
            }
        }
    }

    public static class SceneManager
    {
        internal static readonly List<IceScene> LoadedScenes = new List<IceScene>();

        public static IceScene ActiveScene { get; private set; }

        /// <summary>
        /// A fresh scene at each load, as reading its file again would give; its items are registered
        /// once it is the active scene.
        /// </summary>
        public static IceScene LoadScene(string path)
        {
            Func<IceScene> source;
            if (!SceneSource.Sources.TryGetValue(path, out source))
            {
                throw new FileNotFoundException("No scene at " + path, path);
            }
            IceScene scene = source();
            SceneItem[] items = scene.SceneItems.ToArray();
            scene.SceneItems.Clear();
            LoadedScenes.Add(scene);
            ActiveScene = scene;
            foreach (SceneItem item in items)
            {
                scene.RegisterSceneItem(item);
            }
            return scene;
        }

        public static void UnLoadScene(IceScene scene)
        {
            LoadedScenes.Remove(scene);
            if (ActiveScene == scene)
            {
                ActiveScene = LoadedScenes.LastOrDefault();
            }
        }
    }
}

namespace IceCream.Modules
{
    /// <summary>
    /// Where the host supplies the scenes that the editor would have written, by the path they load
    /// under.
    /// </summary>
    public static class SceneSource
    {
        internal static readonly Dictionary<string, Func<IceScene>> Sources = new Dictionary<string, Func<IceScene>>();

        public static void Supply(string path, Func<IceScene> scene)
        {
            Sources[path] = scene;
        }
    }
}
