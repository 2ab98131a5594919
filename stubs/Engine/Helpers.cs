// Part of the stand-in for the game's engine (see README.md): small helpers.
using System;
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// Only aliased by the game.
    /// </summary>
    public class String
    {
    }

    public class CArray<T>
    {
        private List<T> mItems = new List<T>();

        public int Size
        {
            get { return mItems.Count; }
        }

        public void Add(T item)
        {
            mItems.Add(item);
        }

        public T Get(int index)
        {
            return mItems[index];
        }

        public void RemoveAt(int index)
        {
            mItems.RemoveAt(index);
        }

        public void Clear()
        {
            mItems.Clear();
        }

        public bool ValidIndex(int index)
        {
            return index >= 0 && index < mItems.Count;
        }
    }

    public static class CMath
    {
        public const float Pi = (float)Math.PI;

        internal static Random Random = new Random();

        /// <summary>
        /// A random integer from 0 to max - 1.
        /// </summary>
        public static int GetRandomInt(int max)
        {
            return Random.Next(max);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Sin(float radians)
        {
            return (float)Math.Sin(radians);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }
    }

    public static class CStringHelper
    {
        public static T StringToEnum<T>(string text) where T : struct
        {
            return Enum.Parse<T>(text);
        }
    }
}
