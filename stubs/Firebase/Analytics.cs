// Stand-in for Firebase Analytics: events and their parameters are printed, as there is no server here.
using System.Linq;

namespace Firebase.Analytics {
    public class Parameter {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            System.Console.WriteLine($"Firebase event {name}" + string.Concat(parameters.Select(p => $" {p.Name}={p.Value}")));
    }
}
