// Stand-in for Firebase (Firebase, Firebase.Analytics): no service; dependencies are always available and events are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        /// Already completed with Available.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public override string ToString() => Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string EventLevelEnd = "level_end";
        public const string EventPostScore = "post_score";
        public const string EventViewItem = "view_item";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterLevel = "level";

        static readonly object gate = new object();
        static volatile bool enabled = true;   // Firebase collects by default until told otherwise

        /// Whether events are collected (on by default, as in Firebase).
        public static bool CollectionEnabled => enabled;

        /// Every event logged while collection was on, as printed without the prefix, e.g. "level_up level=3".
        public static readonly List<string> Logged = new List<string>();

        public static void SetAnalyticsCollectionEnabled(bool on)
        {
            enabled = on;
            Console.WriteLine("[analytics] collection " + (on ? "on" : "off"));
        }

        public static void LogEvent(string name, Parameter parameter) => LogEvent(name, new[] { parameter });

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!enabled) return;
            string line = name;
            foreach (var p in parameters ?? new Parameter[0]) line += " " + p;
            lock (gate) Logged.Add(line);
            Console.WriteLine("[analytics] " + line);
        }
    }
}
