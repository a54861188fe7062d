// Stand-in for the Unity engine's web request (UnityEngine.WWW). No network: a request completes on
// the next frame with no error, empty bytes and a blank 1x1 texture; with the environment
// variable UNITY_OFFLINE=1 it completes with an error instead.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly int startFrame = Time.frameCount;
        readonly bool offline = Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1";

        public WWW(string url)
        {
        }

        public bool isDone
        {
            get { return Time.frameCount > startFrame; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone && offline ? "Cannot resolve destination host" : null; }
        }

        public byte[] bytes
        {
            get { return new byte[0]; }
        }

        public Texture2D texture
        {
            get { return new Texture2D(1, 1); }
        }

        public void Dispose()
        {
        }
    }
}
