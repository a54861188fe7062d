// Stand-in for the Unity engine (UnityEngine): Debug, printing the game's logs to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("warning: " + Text(message));
        public static void LogError(object message) => Console.WriteLine("error: " + Text(message));

        public static void LogException(Exception exception)
        {
            Console.WriteLine("exception: " + exception.Message);
            Console.Error.WriteLine(exception);
        }
    }
}
