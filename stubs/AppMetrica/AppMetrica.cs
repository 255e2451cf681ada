// Stands in for the AppMetrica plugin (namespace AppMetricaPlugin): reports are recorded in memory and printed, a line each; nothing else happens.
using System;
using System.Collections.Generic;

namespace AppMetricaPlugin
{
    public class AppMetrica
    {
        private static AppMetrica _instance;

        public static AppMetrica Instance
        {
            get { return _instance ?? (_instance = new AppMetrica()); }
        }

        /// <summary>Stub only: every report made, as "event: text" or "error group: text".</summary>
        public static readonly List<string> StubReports = new List<string>();

        public void ReportEvent(string message)
        {
            Report("event: " + message);
        }

        public void ReportError(string condition, string stackTrace)
        {
            Report("error " + condition + ": " + stackTrace);
        }

        static void Report(string report)
        {
            StubReports.Add(report);
            Console.Out.WriteLine("[AppMetrica] " + report.Replace('\n', ' '));
        }
    }
}
