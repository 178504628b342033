/*
 * Stationary Koopa form that a stomp toggles between stopped and sliding away from the player.
 * Side hits reverse it and lost ground stops it. Fireballs knock it off with the physics free-fall
 * death, and boundary contact or the delayed release returns it to PoolUtil.
 */
using UnityEngine;
using DG.Tweening;

public class KoopaRoot : BaseEnemy {

    public void PutToWorld() {
        moveController.StopMoving();
    }

    /// <summary>
    /// Moves away from the player: with the player at x 5 and this at x 3 it calls MoveLeft, and
    /// equal x falls through to MoveRight.
    /// </summary>
    public void StartMoving() {
        if(playerTrans.position.x > myTransform.position.x) {
            moveController.MoveLeft();
        }
        else {
            moveController.MoveRight();
        }
    }



    public override void OnCollideWithFireball (Collider2D col)	{
        FreeFallDeath();
    }



    public override void OnAboveCollideWithPlayer (Collider2D col)	{
        // Only a stopped one is launched; stomping a sliding one stops it.
        if(moveController.MoveState == MoveState.STOP) {
            if(playerTrans.position.x > myTransform.position.x) {
                moveController.MoveLeft();
            }
            else {
                moveController.MoveRight();
            }

        }
        else {
            moveController.StopMoving();
        }

    }

    /// <summary>
    /// Contact from neither side leaves the current motion unchanged.
    /// </summary>
    public override void OnCollideWithPlatform (Collider2D col)	{
        if(CollideFromLeft(col)) {
            moveController.MoveRight();
        }
        else if(CollideFromRight(col)) {
            moveController.MoveLeft();
        }
    }


    /// <summary>
    /// Same knock-off as the Goomba's: collider off, physics arc and flip, and release by name two
    /// seconds later.
    /// </summary>
    private void FreeFallDeath() {
        if(!isDeath) {
            isDeath = true;
            GetComponent<Collider2D>().enabled = false;
            moveController.StopMoving();
            SoundManager.Instance.playSfx("kill_enemy");
            animator.Stop();
            GetComponent<Rigidbody2D>().fixedAngle  = false;
            GetComponent<Rigidbody2D>().gravityScale = 3;
            GetComponent<Rigidbody2D>().AddForce(new Vector3(-3, 6, 0));
            myTransform.DORotate(new Vector3(0, 0, 180), 0.1f, RotateMode.FastBeyond360);
            Invoke("OnAutoRelease", 2);
            PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position).SpinUp(1000);
        }
    }

    private void Death() {
        isDeath = true;
        animator.Play("koopa_root_flip");
        moveController.StopMoving();
        moveController.FreeFallRotate();
        PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position).SpinUp(2000);
        SoundManager.Instance.playSfx("kill_enemy");
        Invoke("OnAutoRelease", 2);
    }

    /// <summary>
    /// Runs even when inactive; losing ground stops the slide rather than starting a fall.
    /// </summary>
    protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)	{
        if(!moveController.HasBackgroud(hasLeftBackground, hasRightBackground)) {
            moveController.StopMoving();
        }
    }

    public override void OnCollideWithBoundary (Collider2D col)	{
        PoolUtil.Despawn(myTransform);
    }

    private void OnAutoRelease(){
        PoolUtil.Despawn(myTransform);
    }
}
