// Stand-in for Facebook's SDK (Facebook.Unity.FB): no network here; app events are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => Console.WriteLine("FB app activated");

        /// <summary>
        /// Ignores valueToSum and throws on null parameters; the SDK accepts both.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Console.WriteLine("FB event: " + logEvent + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value)));
    }
}
