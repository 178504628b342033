using UnityEngine;

/// <summary>
/// Keeps the camera on the player, within the bounds minXAndY and maxXAndY.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Vector2 minXAndY;
	public Vector2 maxXAndY;

	private Transform player;

	void Start () {
		player = GameManager.Instance.PlayerTrans;
	}

	void LateUpdate () {
		float x = Mathf.Clamp(player.position.x, minXAndY.x, maxXAndY.x);
		float y = Mathf.Clamp(player.position.y, minXAndY.y, maxXAndY.y);
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
