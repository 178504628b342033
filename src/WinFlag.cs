/*
 * Ends the level when the player touches the flag, after a short delay. A positive checkPoint also
 * records the checkpoint and shows a label, and then waits 1.5 s instead of 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class WinFlag : MonoBehaviour {
	public int checkPoint = 0;
	public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			// Disabling the collider makes the flag trigger only once.
			GetComponent<Collider2D>().enabled = false;
			float delay = 0.5f;
			if (checkPoint > 0)
			{
				GameManager.Instance.CheckPointArchive(checkPoint);
				PoolUtil.Spawn<CoinNumber>("CoinNumber", transform.position).SpinUp("New Checkpoint");
				delay = 1.5f;
			}
			
			DOTween.Sequence().AppendInterval(delay).AppendCallback(() => {
				GameManager.Instance.GameWin();
			});
		}
	}
	
}
