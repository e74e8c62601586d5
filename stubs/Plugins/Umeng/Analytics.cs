// Stand-in for the Umeng analytics SDK: the events it would send are written to the log.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        static string _appKey;

        static Analytics()
        {
            StandInLoop.onReset += () => _appKey = null;
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            _appKey = appKey;
            Debug.Log("[Umeng] start, app key " + appKey + ", channel " + channelId);
        }

        // The switch is the SDK's own debug output; events are sent either way.
        public static void SetLogEnabled(bool value)
        {
            Debug.Log("[Umeng] SDK log " + (value ? "on" : "off"));
        }

        public static void Event(string eventId)
        {
            _Send(eventId);
        }

        public static void Event(string eventId, string label)
        {
            _Send(eventId + " " + label);
        }

        // As the SDK does, an event before the start is not sent.
        static void _Send(string text)
        {
            if (_appKey == null)
                Debug.LogWarning("[Umeng] not started, event dropped: " + text);
            else
                Debug.Log("[Umeng] event " + text);
        }
    }
}
