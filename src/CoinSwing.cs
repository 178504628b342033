/*
 * A collectible coin placed in the level: touching it adds one coin, plays a pooled coin effect in
 * place and destroys this object.
 */
using UnityEngine;

public class CoinSwing : MonoBehaviour {
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if(col.CompareTag("Player")) {

			GameManager.Instance.AddCoin(1);
			Coin coin = PoolUtil.Spawn<Coin>("Coin", myTransform.position);
			coin.SpinUp(false);

			Destroy(gameObject);
		}
	}
}
