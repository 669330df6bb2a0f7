using UnityEngine;

namespace Obberel
{
    /// <summary>
    /// Logs the app's sessions: a start, and the session's length in seconds at its end and at exit.
    /// </summary>
    public static class AppLogger
    {
        static float _startTime;

        public static void onStart()
        {
            _startTime = Time.realtimeSinceStartup;
            Debug.Log("session start");
        }

        public static void onEnd()
        {
            Debug.Log("session end after " + (Time.realtimeSinceStartup - _startTime).ToString("0.0") + " s");
        }

        public static void onExit()
        {
            Debug.Log("app exit after " + (Time.realtimeSinceStartup - _startTime).ToString("0.0") + " s");
        }
    }
}
