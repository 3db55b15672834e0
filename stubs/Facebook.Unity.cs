// Stand-in for the Facebook SDK (Facebook.Unity): App Events are printed instead of sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Initializes at once; the real FB.Init finishes asynchronously.
        /// </summary>
        public static void Init() { IsInitialized = true; }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[FB] event " + logEvent + " {" + args + "}");
        }

        internal static void Reset() { IsInitialized = false; }
    }
}
