/*
 * Fits the logo and notification layout to the screen by matching its width/height ratio against
 * six listed ratios. StartResize, run from Awake, fills parallel lists, picks the nearest ratio's
 * index, and sets the CanvasScaler reference resolution and both anchored positions from that
 * index. It then empties the lists and drops the cached transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof (CanvasScaler))] 
public class ResizeLogoNotification : MonoBehaviour 
{
	//查表取对应的屏幕分辨率和屏幕宽高比
	List<float> screenWHRatios = new List<float> ();
	/// <summary>
	/// Entry i in each of the four lists belongs to the same screen shape, so they must keep equal
	/// length and order.
	/// </summary>
	List<Vector2> screenWHs = new List<Vector2>();
	List<Vector3> logoPoses = new List<Vector3>();
	List<Vector3>notificationPoses = new List<Vector3>();

	RectTransform logoTran;
	RectTransform NotificationTran;

	int curScreenIdx;
	void InitPosDict()
	{
		//9:16
		screenWHRatios.Add (9f / 16f);
		//2:3
		screenWHRatios.Add (640f / 960f);
		//3:4
		screenWHRatios.Add (768f / 1024f);
		//4:3
		screenWHRatios.Add (1024f / 768f);
		//3:2
		screenWHRatios.Add (960f / 640f);
		//16:9
		screenWHRatios.Add (16f / 9f);

		//640x1136
		screenWHs.Add (new Vector2(640f, 1136f));
		//640x960
		screenWHs.Add (new Vector2(640f, 960f));
		//768x1024
		screenWHs.Add (new Vector2(768f, 1024f));
		//1024x768
		screenWHs.Add (new Vector2(1024f, 768f));
		//960x640
		screenWHs.Add (new Vector2(960f, 640f));
		//1136x640
		screenWHs.Add (new Vector2(1136f, 640f));

		logoPoses.Add (new Vector3 (0f, 36f,0f));
		logoPoses.Add (new Vector3 (0f, 36f,0f));
		logoPoses.Add (new Vector3 (0f, 38f,0f));
		logoPoses.Add (new Vector3 (0f, 0f,0f));
		logoPoses.Add (new Vector3 (0f, 0f,0f));
		logoPoses.Add (new Vector3 (0f, 0f,0f));
		//y=30
		notificationPoses.Add (new Vector3 (0f, 30f,0f));
		//y=48
		notificationPoses.Add (new Vector3 (0f, 48f,0f));
		//y=48
		notificationPoses.Add (new Vector3 (0f, 48f,0f));
		//y=30
		notificationPoses.Add (new Vector3 (0f, 30f,0f));
		//y=30
		notificationPoses.Add (new Vector3 (0f, 30f,0f));
		//y=30
		notificationPoses.Add (new Vector3 (0f, 30f,0f));
	}
	/// <summary>
	/// Picks the nearest listed ratio and leaves its index in curScreenIdx for StartResize. Example:
	/// 1.6 lies between 1.5 and 1.778; 1.778-1.6 = 0.178 exceeds 1.6-1.5 = 0.1, so index 4
	/// (960x640) wins.
	/// </summary>
	Vector3 GetCurScreenLogoPos(float screenWH)
	{
		curScreenIdx = 0;
		// Finds the first ratio not below screenWH; the list is ascending, so this is the upper
		// neighbour, or Count if screenWH is above 16:9.
		while (curScreenIdx < screenWHRatios.Count) {
			if (screenWHRatios [curScreenIdx] >= screenWH) {
				break;
			}
			curScreenIdx++;
		}
		//将查到比较相近的那个
		if (curScreenIdx - 1 >= 0) {
			// Past the end clamps to the last entry (16:9); index 0, for ratios at or below 9:16,
			// has no lower neighbour and stays.
			if (curScreenIdx >= screenWHRatios.Count) {
				curScreenIdx--;
			} else if (screenWHRatios [curScreenIdx] - screenWH <= screenWH - screenWHRatios [curScreenIdx - 1]) {
			} else {
				// Example: 0.6 first finds 0.667 at index 1, but 0.067 exceeds 0.6 - 0.5625 =
				// 0.0375, so index 0 wins; equal distances keep the upper ratio.
				curScreenIdx--;
			}
		}
		return logoPoses [curScreenIdx] ;
	}
	public void StartResize () 
	{
		InitPosDict ();
		//缩放
		Vector3 logoNewPos = GetCurScreenLogoPos(Screen.width / (float)Screen.height);
		GetComponent<CanvasScaler>().referenceResolution =screenWHs [curScreenIdx];
		if (logoTran == null) {
			logoTran = transform.FindChild ("Logo") as RectTransform;
		}
		logoTran.anchoredPosition3D = logoNewPos;

		if (NotificationTran == null) {
			NotificationTran = transform.FindChild ("Notification") as RectTransform;
		}
		NotificationTran.anchoredPosition3D = notificationPoses [curScreenIdx] ;

		// Emptying the lists lets a later StartResize refill them from scratch rather than append
		// a second set.
		screenWHRatios.Clear ();
		screenWHs.Clear ();
		logoPoses.Clear ();
		notificationPoses.Clear ();

		logoTran = null;
		NotificationTran = null;
	}
	void Awake()
	{
		StartResize ();
	}
}
