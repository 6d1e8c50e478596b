// Stand-in for the Unity engine (not rebuilt): math, logging, colours and the few engine types the project names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float) Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float) Math.Sin(f);
        public static float Cos(float f) => (float) Math.Cos(f);
        public static float Atan2(float y, float x) => (float) Math.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int CeilToInt(float f) => (int) Math.Ceiling(f);
        public static int RoundToInt(float f) => (int) Math.Round(f, MidpointRounding.ToEven);
    }

    /// <summary>The engine's console: written to standard error.</summary>
    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Application
    {
        /// <summary>The player's version.</summary>
        public static string version { get; } = "0.0.0";
        public static bool isEditor => false;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum KeyCode
    {
    }

    /// <summary>An engine object: the engine gives each one an instance id.</summary>
    public class Object
    {
        private static int _lastInstanceId;
        private readonly int _instanceId = System.Threading.Interlocked.Increment(ref _lastInstanceId);

        public int GetInstanceID() => _instanceId;
    }

    public class MonoBehaviour : Object
    {
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>The project names this namespace in a using; nothing reads the attribute.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}

namespace UnityEngine.Pool
{
    /// <summary>Hands out collections: each one new, cleared on release.</summary>
    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        public static TCollection Get() => new TCollection();

        /// <summary>Gets a collection and a handle that releases it when disposed.</summary>
        public static PooledObject<TCollection> Get(out TCollection value)
        {
            value = Get();
            return new PooledObject<TCollection>(value, Release);
        }

        public static void Release(TCollection toRelease) => toRelease.Clear();
    }

    public class ListPool<T> : CollectionPool<List<T>, T>
    {
    }

    public class HashSetPool<T> : CollectionPool<HashSet<T>, T>
    {
    }

    /// <summary>A pooled object that goes back to its pool when disposed.</summary>
    public struct PooledObject<T> : IDisposable where T : class
    {
        private readonly T _toReturn;
        private readonly Action<T> _release;

        internal PooledObject(T value, Action<T> release)
        {
            _toReturn = value;
            _release = release;
        }

        void IDisposable.Dispose() => _release?.Invoke(_toReturn);
    }
}
