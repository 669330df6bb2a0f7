/*
 * Holds a startup screen while the scene named by sceneName loads in the background, and activates
 * it only after loading reaches its hold point and at least LogoShowTime seconds have passed.
 * Start chooses one of two coroutines by isShowNotification; the notification one, on Simplified
 * Chinese systems only, then swaps the logo for a notification and waits showNotificationTime more
 * seconds.
 */
using UnityEngine;
using System.Collections;
using Obberel;

namespace Dranovex{
	public class LoadScene : MonoBehaviour
	{
		private const int LogoShowTime = 3;
		[SerializeField]
		private string sceneName = "Game";
		[SerializeField]
		private Transform uiCanvasTran;
		[SerializeField]
		private float showNotificationTime;
		[SerializeField]
		private bool isShowNotification;
		AsyncOperation async;
		[SerializeField]
		private Sprite messageSprite;

		private void Start()
		{
			if (isShowNotification) {
				StartCoroutine (StartWithNotification ());
			} else {
				StartCoroutine (StartNoNotification ());
			}
		}
		IEnumerator StartWithNotification ()
		{
			float startTime = Time.realtimeSinceStartup;
			async = Application.LoadLevelAsync(sceneName);
			// With activation held back, Unity stops progress at 0.9, so the loop below ends when
			// loading is done but the scene is not yet shown.
			async.allowSceneActivation = false;
			while (async.progress < 0.9f)
			{
				yield return null;
			}
			float deltaTime = Time.realtimeSinceStartup - startTime;
			// Pads the total to LogoShowTime: a load taking 1.2 s waits 1.8 s more, while a load
			// over 3 s waits nothing.
			if (deltaTime < LogoShowTime)
			{
				yield return new WaitForSeconds(LogoShowTime - deltaTime);
			}
			//把logo修改成提示语句
			if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
				uiCanvasTran.FindChild("Notification").gameObject.SetActive (true);
				uiCanvasTran.FindChild ("Logo").gameObject.SetActive (false);
				uiCanvasTran.FindChild ("BG").GetComponent<UnityEngine.UI.Image> ().color = new Color (27f / 255f, 28f / 255f, 32f / 255f, 1f);
				ShowOtherBottomText ();
				//只有当语言为简体中文时才显示提示语
				
				yield return new WaitForSeconds (showNotificationTime);
			}
			async.allowSceneActivation = true;
		}
		IEnumerator StartNoNotification ()
		{
			float startTime = Time.realtimeSinceStartup;
			async = Application.LoadLevelAsync(sceneName);
			async.allowSceneActivation = false;
			while (async.progress < 0.9f)
			{
				yield return null;
			}
			float deltaTime = Time.realtimeSinceStartup - startTime;
			if (deltaTime < LogoShowTime)
			{
				yield return new WaitForSeconds(LogoShowTime - deltaTime);
			}
			async.allowSceneActivation = true;
		}
		void ShowOtherBottomText ()
		{
			// Looks up "UI" anywhere in the scene; if it is absent, no message is shown.
			GameObject go = GameObject.Find ("UI");
			if (go != null) {
				go.transform.FindChild ("MessageBackground").gameObject.SetActive (true);
				if (messageSprite != null) {
					UnityEngine.UI.Image img = go.transform.FindChild ("MessageBackground/Message").GetComponent<UnityEngine.UI.Image> ();
					img.sprite = messageSprite;
					img.SetNativeSize ();
				}
			}
		}
	}
}
