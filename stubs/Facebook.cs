// A plain stand-in for the Facebook SDK for Unity, an analytics service: it writes each event to standard output instead of sending it.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Console.WriteLine("app event " + logEvent + ": " + string.Join(", ", parameters));
        }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
    }
}
