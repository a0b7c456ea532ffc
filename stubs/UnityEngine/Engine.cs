// Stand-in for the game engine's runtime services (Debug, Application, Time, GUI, Input, Animation,
// math types): not the engine, only what the game's scripts call, with values the host can set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static bool isEditor { get; set; }

        public static RuntimePlatform platform { get; } = RuntimePlatform.LinuxPlayer;

        public static string dataPath { get; set; } = AppContext.BaseDirectory;

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath { get; set; } = Path.GetFullPath("persistent");

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Frame.Behaviours())
            {
                Frame.Call(mb, "OnApplicationQuit");
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f, MidpointRounding.ToEven);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Math.Sign(target - current) * maxDelta;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Object
    {
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    /// <summary>Immediate-mode GUI: labels are kept for the host, buttons answer the host's clicks.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Frame.s_Drawn.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            return Frame.s_Clicks.Contains(text);
        }
    }

    /// <summary>Mouse state, set by the host.</summary>
    public static class Input
    {
        private static readonly HashSet<int> s_Buttons = new HashSet<int>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button)
        {
            return s_Buttons.Contains(button);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                s_Buttons.Add(button);
            }
            else
            {
                s_Buttons.Remove(button);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        public AnimationClip clip;

        public float length
        {
            get { return clip.length; }
        }
    }

    /// <summary>Named clips; Play starts one.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private string m_Playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return m_States.TryGetValue(name, out s) ? s : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState { clip = clip };
        }

        public bool Play(string animation)
        {
            if (!m_States.ContainsKey(animation))
            {
                return false;
            }
            m_Playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return m_Playing == name;
        }
    }
}
