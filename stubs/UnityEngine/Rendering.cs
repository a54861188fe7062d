// Stand-in for the Unity engine's rendering types (UnityEngine): Camera, Light, Flare, FlareLayer,
// Renderer, MeshRenderer, Texture, Texture2D, Sprite, Color, ParticleSystem, Animator,
// QualitySettings and QualityLevel. Nothing is drawn; they hold their settings.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
    }

    public class Flare : Object
    {
    }

    public class Light : Behaviour
    {
        public Flare flare;
    }

    public class FlareLayer : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }

    // Alive and playing from Play until its duration of game time has passed.
    public class ParticleSystem : Component
    {
        bool playing;
        float startTime;
        float duration = 1f;

        public bool isPlaying
        {
            get { return playing && Time.time - startTime < duration; }
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        // As in Unity, Play on a playing system does not restart it.
        public void Play()
        {
            if (!isPlaying)
            {
                playing = true;
                startTime = Time.time;
            }
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }

    public enum QualityLevel
    {
        Fastest,
        Fast,
        Simple,
        Good,
        Beautiful,
        Fantastic
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = index;
        }
    }
}
