// Stands in for the AppMetrica plugin (namespace AppMetricaPlugin): reports are recorded in memory and nothing else happens.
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
            StubReports.Add("event: " + message);
        }

        public void ReportError(string condition, string stackTrace)
        {
            StubReports.Add("error " + condition + ": " + stackTrace);
        }
    }
}
