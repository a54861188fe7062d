// Stand-in for the Unity engine's input (UnityEngine.Input, KeyCode): keys and the device's
// acceleration, set by the host; the Vertical and Horizontal axes read the arrow keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        F = 102,
        Keypad2 = 258,
        Keypad8 = 264,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        // Stand-in only: the host sets the accelerometer reading.
        public static Vector3 acceleration { get; set; }

        // Stand-in only: the host presses (down) or releases a key.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        // -1, 0 or 1 from the arrow keys; other axes read 0.
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
                case "Horizontal":
                    return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                default:
                    return 0f;
            }
        }
    }
}
