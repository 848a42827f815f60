// Stand-in for the IceCream engine: its timer, maths, line drawing and message queue.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace IceCream
{
    public static class IceMath
    {
        public static float DegreesToRadians(float degrees)
        {
            return MathHelper.ToRadians(degrees);
        }
    }
}

namespace IceCream.Utility
{
    /// <summary>
    /// Runs on the engine's game clock.
    /// </summary>
    public class IceTimer
    {
        internal static double Now;
        private double _started = Now;

        /// <summary>
        /// True once that many milliseconds have passed since it last returned true (or since the
        /// timer was made), and then it starts over.
        /// </summary>
        public bool Stopwatch(int milliseconds)
        {
            if (Now - _started < milliseconds)
            {
                return false;
            }
            _started = Now;
            return true;
        }
    }
}

namespace IceCream.Drawing
{
    /// <summary>
    /// Lines queued here are drawn over the scene in the next Draw.
    /// </summary>
    public static class DrawingManager
    {
        internal struct Line
        {
            public Vector2 From, To;
            public int Width;
            public Color Color;
        }

        internal static readonly List<Line> Lines = new List<Line>();

        public static void DrawLine(int layer, Vector2 from, Vector2 to, int width, Color color)
        {
            Lines.Add(new Line { From = from, To = to, Width = width, Color = color });
        }
    }
}

namespace IceCream.Services
{
    /// <summary>
    /// Queued messages are handed on at the end of the engine's next update to the listeners of
    /// their type.
    /// </summary>
    public class Messenger
    {
        private static readonly Messenger _instance = new Messenger();
        private readonly List<KeyValuePair<string, object>> _queue = new List<KeyValuePair<string, object>>();
        private readonly Dictionary<string, Action<object>> _listeners = new Dictionary<string, Action<object>>();

        public static Messenger GetInstance()
        {
            return _instance;
        }

        public void QueueMessage(string type, object item)
        {
            _queue.Add(new KeyValuePair<string, object>(type, item));
        }

        public void AddListener(string type, Action<object> listener)
        {
            Action<object> listeners;
            _listeners.TryGetValue(type, out listeners);
            _listeners[type] = listeners + listener;
        }

        public void RemoveListener(string type, Action<object> listener)
        {
            Action<object> listeners;
            if (_listeners.TryGetValue(type, out listeners))
            {
                _listeners[type] = listeners - listener;
            }
        }

        internal void HandOn()
        {
            KeyValuePair<string, object>[] messages = _queue.ToArray();
            _queue.Clear();
            foreach (KeyValuePair<string, object> message in messages)
            {
                Action<object> listeners;
                if (_listeners.TryGetValue(message.Key, out listeners) && listeners != null)
                {
                    listeners(message.Value);
                }
            }
        }
    }
}
