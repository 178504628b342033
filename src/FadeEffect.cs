using UnityEngine;

/// <summary>
/// Full-screen fade from black: waits delay, clears over duration, then removes itself.
/// </summary>
public class FadeEffect : MonoBehaviour {

	public float duration;
	public float delay;
	public float alpha = 1f;

	private float elapsed;

	public static FadeEffect FadeIn (float duration, float delay) {
		FadeEffect fade = new GameObject("FadeEffect").AddComponent<FadeEffect>();
		fade.duration = duration;
		fade.delay = delay;
		return fade;
	}

	void Update () {
		elapsed += Time.deltaTime;
		alpha = 1f - Mathf.Clamp01((elapsed - delay) / duration);
		if (elapsed >= delay + duration) {
			Destroy(gameObject);
		}
	}
}
