// Stand-in for Firebase analytics (Firebase.Analytics): each logged event is printed as
// `analytics <event>` or `analytics <event> <name>=<value>`.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("analytics " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Console.WriteLine("analytics " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
