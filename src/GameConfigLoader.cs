/*
 * Downloads JSON from configUrl in a coroutine and passes the parsed GameConfig to the caller's
 * callback; Instance reuses the scene's loader or creates one from its Resources prefab.
 */
using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;

/// <summary>
/// Downloads the game config JSON from configUrl, set on the GameConfigLoader prefab.
/// </summary>
public class GameConfigLoader : MonoBehaviour {

	public string configUrl;

	public static GameConfigLoader Instance {
		get {
			return BPUtils.FindOrLoadResource<GameConfigLoader>("GameConfigLoader");
		}
	}

	public void LoadConfig (Action<GameConfig> onLoaded) {
		StartCoroutine(Load(onLoaded));
	}

	private IEnumerator Load (Action<GameConfig> onLoaded) {
		WWW www = new WWW(configUrl);
		yield return www;
		// A failed request only logs, and onLoaded is then never called.
		if (!string.IsNullOrEmpty(www.error)) {
			BPDebug.LogMessage("Load config failed: " + www.error);
			yield break;
		}
		onLoaded(JsonReader.Deserialize<GameConfig>(www.text));
	}
}
