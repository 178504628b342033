/*
 * Breakable ice: when the player enters its trigger from anywhere but below, it waits
 * delayTimeBreak seconds, plays the break animation, then deactivates 0.35 s later.
 */
using UnityEngine;
using DG.Tweening;
public class Ice : ObjectBase {

    public float delayTimeBreak = 0.5f;

    private void OnTriggerEnter2D(Collider2D col) {
        if(col.CompareTag("Player") && !CollideFromBelow()) {

            DOTween.Sequence()
            .AppendInterval(delayTimeBreak)
            .AppendCallback(() => {
                animator.Play("ice_break");
            }).AppendInterval(0.35f)
            .AppendCallback(() => {
                gameObject.SetActive(false);
            });
        }
    }
}
