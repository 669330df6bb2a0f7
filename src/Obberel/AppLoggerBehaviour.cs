/*
 * Forwards app lifecycle events to AppLogger: onStart on Awake and on resume after a pause, onEnd
 * on pause, onExit on quit; the static flag skips onStart while paused.
 */
using UnityEngine;

namespace Obberel{
	public class AppLoggerBehaviour: MonoBehaviour {

		private static bool _pauseStatus = false;
		private void Awake()
		{
			if(_pauseStatus == false)
			{
				AppLogger.onStart();
			}
		}

		private void Start()
		{
			DontDestroyOnLoad (transform.gameObject);
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus) {
				AppLogger.onEnd();
			} else if (_pauseStatus != pauseStatus) {
				AppLogger.onStart();
			}
			_pauseStatus = pauseStatus;
		}


		private void OnApplicationQuit()
		{
			AppLogger.onExit();
		}
	}
}
