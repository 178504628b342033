/*
 * Hazard that starts moving startDelay seconds after activation. It goes from its position to
 * toPos and back to fromPos with an elastic ease, looping while repeat holds. Touching it calls
 * the player's OnDangerousCollide.
 */
using UnityEngine;
using DG.Tweening;

public class PipeTrap : ObjectBase {
    public Vector3 fromPos;
    public Vector3 toPos;
    public float speed;
    public bool isHoritiontal;
    public bool repeat = true;
    public float startDelay;


    public override void DoActiveAction ()	{
        DOTween.Sequence().AppendInterval(startDelay).AppendCallback(()=>{
            StartMove();
        });
    }

    public void StartMove() {

        // Each leg lasts distance / speed, so 3 units at speed 1.5 last 2 s.
        myTransform.DOMove(toPos, Vector3.Distance(myTransform.position, toPos)/speed).SetEase(Ease.InOutElastic).OnComplete(()=>{

            myTransform.DOMove(fromPos, Vector3.Distance(myTransform.position, fromPos)/speed).SetEase(Ease.InOutElastic).OnComplete(()=>{
                if(repeat) {
                    StartMove();
                }
            });
        });
    }


    void OnTriggerEnter2D(Collider2D col) {
        if(col.CompareTag("Player")) {
            GameManager.Instance.Player.OnDangerousCollide();
        }
    }
}
