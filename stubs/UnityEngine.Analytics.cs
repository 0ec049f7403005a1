// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is written as one Debug.Log
// line, "Analytics: <name> key=value ...", instead of being sent.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(eventName)) return AnalyticsResult.InvalidData;
            StringBuilder line = new StringBuilder("Analytics: ").Append(eventName);
            if (eventData != null)
                foreach (KeyValuePair<string, object> kv in eventData)
                    line.Append(' ').Append(kv.Key).Append('=')
                        .Append(kv.Value == null ? "null" : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
