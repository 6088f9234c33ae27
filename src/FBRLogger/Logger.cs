/*
 * Writes messages to Unity's console, optionally tagged with a component in brackets, as "[Ads]
 * session started".
 */
using UnityEngine;

namespace FBRLogger
{
    public static class Logger
    {
        public enum LogComponents
        {
            Ads
        }

        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void Log(LogComponents component, string message)
        {
            Debug.Log("[" + component + "] " + message);
        }
    }
}
