using UnityEngine;

public class BPDebug {

	public static void LogMessage (string message) {
		Debug.Log(message);
	}
}
