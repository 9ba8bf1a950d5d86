// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is printed with its data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var line = new StringBuilder("[Analytics] " + customEventName);
            if (eventData != null)
            {
                foreach (var pair in eventData)
                {
                    line.Append(' ').Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
            }
            Debug.Log(line);
            // Always Ok; Unity Analytics can return others, such as NotInitialized.
            return AnalyticsResult.Ok;
        }
    }
}
