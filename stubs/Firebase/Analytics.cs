// Stand-in for Firebase Analytics: events and screens are recorded in memory (FirebaseAnalytics.Events, Screens) for tests to read.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public sealed class LoggedEvent
        {
            public string Name;
            public string ParameterName;
            public object ParameterValue;   // string, int or null
            public override string ToString() { return Name + "(" + ParameterName + "=" + ParameterValue + ")"; }
        }

        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public static readonly List<string> Screens = new List<string>();

        // The only three-argument overload whose third parameter takes null.
        public static void LogEvent(string name, string parameterName, string parameterValue) { Events.Add(new LoggedEvent { Name = name, ParameterName = parameterName, ParameterValue = parameterValue }); }
        public static void LogEvent(string name, string parameterName, int parameterValue) { Events.Add(new LoggedEvent { Name = name, ParameterName = parameterName, ParameterValue = parameterValue }); }

        public static void SetCurrentScreen(string screenName, string screenClass) { Screens.Add(screenName); }

        public static void StandInReset() { Events.Clear(); Screens.Clear(); }
    }
}
