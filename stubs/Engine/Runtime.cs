// Stand-in for the engine's runtime services and small components: Time, Input, Random, Screen, Application, Debug,
// Camera, Canvas, CanvasGroup, Shader/GL globals, Animator, Sprite, RenderTexture and the attributes. No renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float pDeltaTime)
        {
            // Both deltas get the same step because there is no timeScale here. In Unity,
            // deltaTime is scaled by Time.timeScale and unscaledDeltaTime is not.
            deltaTime = unscaledDeltaTime = pDeltaTime;
            time += pDeltaTime;
            // This advances by the simulated step, not by wall-clock time as Unity's
            // realtimeSinceStartup does.
            realtimeSinceStartup += pDeltaTime;
            timeSinceLevelLoad += pDeltaTime;
            frameCount = Engine.Frame;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        internal static void NextFrame()
        {
            _down = Pressed;
            Pressed = new HashSet<KeyCode>();
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static float value
        {
            get { return (float)_random.Next(0, 1 << 24) / ((1 << 24) - 1); }
        }

        public static void InitState(int seed)
        {
            // This seeds System.Random, so a given seed yields a different sequence from the one
            // Unity's generator yields for it.
            _random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + value * (maxInclusive - minInclusive);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return EngineHost.ScreenWidth; }
        }

        public static int height
        {
            get { return EngineHost.ScreenHeight; }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static bool isEditor
        {
            get { return EngineHost.IsEditor; }
        }

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.InternetReachability; }
        }

        // Like a phone leaving for another app: the app pauses, and is back on the next frame.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            EngineHost.SetPaused(true);
            Engine.ResumeNextFrame = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            EngineHost.Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            EngineHost.Write("Error: " + message);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float _fieldOfView = 60f;
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private Rect _rect = new Rect(0, 0, 1, 1);
        [SerializeField] private CameraClearFlags _clearFlags = CameraClearFlags.Skybox;
        private bool _hasCustomProjection;
        private Matrix4x4 _projectionMatrix;

        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        public Rect rect { get { return _rect; } set { _rect = value; } }
        public CameraClearFlags clearFlags { get { return _clearFlags; } set { _clearFlags = value; } }

        public float aspect
        {
            get { return Screen.width * _rect.width / (Screen.height * _rect.height); }
        }

        public Matrix4x4 projectionMatrix
        {
            // The near and far planes are fixed at 0.3 and 1000, the defaults of a new Unity
            // camera. Unity takes them from the camera's nearClipPlane and farClipPlane.
            get { return _hasCustomProjection ? _projectionMatrix : Matrix4x4.Perspective(_fieldOfView, aspect, 0.3f, 1000f); }
            set
            {
                _projectionMatrix = value;
                _hasCustomProjection = true;
            }
        }

        public void ResetProjectionMatrix()
        {
            _hasCustomProjection = false;
        }

        // The view matrix always follows the transform here: nothing to reset.
        public void ResetWorldToCameraMatrix()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public static class Shader
    {
        private static readonly Dictionary<string, float> _globals = new Dictionary<string, float>();

        public static void SetGlobalFloat(string name, float value) { _globals[name] = value; }
        public static void SetGlobalInt(string name, int value) { _globals[name] = value; }

        public static float GetGlobalFloat(string name)
        {
            float value;
            return _globals.TryGetValue(name, out value) ? value : 0;
        }

        public static int GetGlobalInt(string name)
        {
            return (int)GetGlobalFloat(name);
        }
    }

    public static class GL
    {
        public static bool invertCulling;
    }

    // No animation clips play here: a trigger is only logged.
    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log("Animator " + this.name + ": trigger " + name);
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class RenderTexture : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, while Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both limits are dropped here, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }
}
