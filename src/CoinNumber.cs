/*
 * Pooled floating text that drifts up one local unit while fading, then despawns. The integer
 * overload also adds the number to the score and fades to fully transparent over 2 seconds. The
 * message overload fades only to half alpha, over 3 seconds. Awake records the starting text
 * colour so ResetAll can restore it before reuse.
 */
using UnityEngine;
using DG.Tweening;

public class CoinNumber : PoolObject {
	public tk2dTextMesh text;
	private Color initColor;

	public override void Awake ()
	{
		base.Awake ();
		initColor = text.color;
	}
	
	public override void ResetAll ()
	{
		text.color = initColor;
	}
	public void SpinUp(int score) {

		GameManager.Instance.AddScore(score);
		text.text = score.ToString();
		var mSequence = DOTween.Sequence();
		float alphaDuration = 2f;
		Color alphaColor = text.color;
		alphaColor.a = 0;
		DOTween.To(() => text.color, color => text.color = color, alphaColor, alphaDuration);
		mSequence.Append(myTransform.DOLocalMoveY(myTransform.localPosition.y + 1f, alphaDuration)).AppendCallback(delegate() {
			if(gameObject.activeSelf) {
				PoolUtil.Despawn(myTransform);
			}
		});
	}

	public void SpinUp(string message) {
		
		text.text = message;
		var mSequence = DOTween.Sequence();
		float alphaDuration = 3f;
		Color alphaColor = text.color;
		alphaColor.a = 0.5f;
		DOTween.To(() => text.color, color => text.color = color, alphaColor, alphaDuration);
		mSequence.Append(myTransform.DOLocalMoveY(myTransform.localPosition.y + 1f, alphaDuration)).AppendCallback(delegate() {
			if(gameObject.activeSelf) {
				PoolUtil.Despawn(myTransform);
			}
		});
	}
}
