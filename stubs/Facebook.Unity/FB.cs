// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and analytics service: nothing is sent.
// Init takes the hide callback, which only Facebook's own overlay would call; app events are logged.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init(Action<bool> onHideUnity)
        {
        }

        public static void LogAppEvent(string logEvent) => Debug.Log("Facebook app event: " + logEvent);
    }
}
