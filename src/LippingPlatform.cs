/*
 * Moving platform that tweens at constant speed from its start to toPos and then back to fromPos,
 * looping while repeat is set. A player standing on it is carried by forced motion or changed
 * gravity, both following the current leg's direction flags.
 */
using UnityEngine;
using DG.Tweening;

public class LippingPlatform : ObjectBase {
    public Vector3 fromPos;
    public Vector3 toPos;
    public float speed;
    public bool isHoritiontal;
    public bool repeat = true;

    bool moveToLeft = false;
    bool upping = false;

    bool playerStandOn = false;
    bool isChecked = false;

    public override void DoActiveAction ()	{
        StartMove();
    }

    /// <summary>
    /// Only entry from above counts as standing; the push for the current leg starts at once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col) {
        if(col.CompareTag("Player") && !CollideFromBelow()) {
            playerStandOn = true;
            ForcePlayerMoving();
        }
    }

    /// <summary>
    /// Gravity goes back to -25 on every trigger exit, player or not, before the forced motion is
    /// released.
    /// </summary>
    void OnTriggerExit2D(Collider2D col) {
        player.gravity = -25;
        if(col.CompareTag("Player")) {
            playerStandOn = false;
            GameManager.Instance.Player.ReleaseMoving();
        }
    }


    /// <summary>
    /// The direction flags come from the first position only: a start of (0, 2) with toPos (5, 1)
    /// gives moveToLeft false and upping false. Each leg lasts distance / speed with a linear ease,
    /// so 4 units at speed 2 take 2 s. The two flips per cycle restore the flags before StartMove
    /// recurses.
    /// </summary>
    public void StartMove() {
        if(!isChecked) {
            isChecked = true;
            if(myTransform.position.x < toPos.x) {
                moveToLeft = false;
            }
            else {
                moveToLeft = true;
            }

            if(myTransform.position.y < toPos.y) {
                upping = true;
            }
            else {
                upping = false;
            }
        }


        if(playerStandOn) {
            ForcePlayerMoving();
        }

        myTransform.DOMove(toPos, Vector3.Distance(myTransform.position, toPos)/speed).SetEase(Ease.Linear).OnComplete(()=>{
            moveToLeft = !moveToLeft;
            upping = !upping;
            if(playerStandOn) {
                ForcePlayerMoving();
            }
            myTransform.DOMove(fromPos, Vector3.Distance(myTransform.position, fromPos)/speed).SetEase(Ease.Linear).OnComplete(()=>{
                if(repeat) {
                    moveToLeft = !moveToLeft;
                    upping = !upping;
                    StartMove();
                }
            });
        });
    }

    /// <summary>
    /// Horizontal platforms push the player by plus or minus speed. Vertical ones push up by speed
    /// with gravity -40 while rising, and only set gravity to -100 while falling.
    /// </summary>
    void ForcePlayerMoving() {
        if(isHoritiontal) {
            if(moveToLeft) {
                GameManager.Instance.Player.ForceMoving(new Vector2(-speed, 0));
            }
            else {
                GameManager.Instance.Player.ForceMoving(new Vector2(speed, 0));
            }
        }
        else {
            if(upping) {
                player.gravity = -40;
                GameManager.Instance.Player.ForceMoving(new Vector2(0, speed));
            }
            else {
                player.gravity = -100;
            }
        }

    }
}
