// Stand-in for the Unity engine (UnityEngine): Time, advanced by EngineHost.Frame (game time scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}
