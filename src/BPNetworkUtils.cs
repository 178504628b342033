using UnityEngine;
using System;
using System.Collections;

public class BPNetworkUtils {

	public static bool IsNetworkAvailable {
		get {
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	public static IEnumerator DownloadImage (UITexture texture, string url) {
		return DownloadImage(texture, url, null);
	}

	/// <summary>
	/// Sets the downloaded image on the texture, then calls back; a failed download only logs.
	/// </summary>
	public static IEnumerator DownloadImage (UITexture texture, string url, Action callback) {
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			BPDebug.LogMessage("Download image failed: " + url + " " + www.error);
			yield break;
		}
		texture.mainTexture = www.texture;
		if (callback != null) {
			callback();
		}
	}
}
