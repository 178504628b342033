/*
 * Switches the camera and player between a main map and a bonus map. Start saves the CameraFollow
 * bounds in place when the scene starts. SetupBonusMap swaps in this map's bounds, hides the
 * background and brings the player out of startInEntry. SetupMainMap puts the saved bounds back,
 * shows the background and brings the player out of returnOutEntry.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

	public Vector2 cameraMinXAndY;
	public Vector2 cameraMaxXAndY;
	public GameObject background;

	/// <summary>
	/// Captured once in Start, so SetupMainMap restores the bounds as they were before any bonus
	/// map was entered.
	/// </summary>
	private Vector2 previousCameraMinXAndY;
	private Vector2 previousCameraMaxXAndY;
	private CameraFollow cameraFolow;
	public EntryPipe startInEntry;
	public EntryPipe returnOutEntry;
	// Use this for initialization
	void Start () {
		cameraFolow = FindObjectOfType<CameraFollow>();
		previousCameraMinXAndY = cameraFolow.minXAndY;
		previousCameraMaxXAndY = cameraFolow.maxXAndY;
	}

	public void SetupBonusMap()
	{
		if (background != null) {
			background.SetActive (false);
		} else {
			Debug.LogError("You must assign Background for this map");
		}
		cameraFolow.maxXAndY = cameraMaxXAndY;
		cameraFolow.minXAndY = cameraMinXAndY;
		// The camera clears to black while the background is hidden.
		cameraFolow.GetComponent<Camera>().backgroundColor = Color.black;
		GameManager.Instance.PlayerTween.MoveOutPipe(startInEntry,false);
	}

	public void SetupMainMap()
	{
		cameraFolow.maxXAndY = previousCameraMaxXAndY;
		cameraFolow.minXAndY = previousCameraMinXAndY;
		if (background != null) {
			background.SetActive (true);	
		}
		GameManager.Instance.PlayerTween.MoveOutPipe(returnOutEntry,true);
	}
}
