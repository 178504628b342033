/*
 * Walking enemy that, once activated, runs along the move controller's path or walks left. A stomp
 * from above sets off a crush death that removes it at once. Hits from below, fireballs,
 * KoopaRoot, a star player or a moving Brick or BlackBox knock it off with physics instead, and it
 * is removed two seconds later. Both deaths test and set isDeath, so only the first hit spawns the
 * 1000-point CoinNumber.
 */
using UnityEngine;
using DG.Tweening;
public class Goomba : BaseEnemy {

    public override void DoActiveAction() {
        animator.Play("goomba_run");
        if(moveController.moveByPath) {
            moveController.StartMovingByPath();
        }
        else{
            moveController.MoveLeft();
        }
    }
    /// <summary>
    /// Disabling the collider stops further hits. Unlocking rotation, gravity scale 3 and a force
    /// of (-3, 6) make the body arc up and to the left and then drop, while it flips 180 degrees in
    /// 0.1 s. OnAutoRelease is called by name through Invoke, so renaming it breaks the removal.
    /// </summary>
    private void FreeFallDeath() {
        if(!isDeath) {
            isDeath = true;
            GetComponent<Collider2D>().enabled = false;
            moveController.StopMoving();
            animator.Stop();
            GetComponent<Rigidbody2D>().fixedAngle  = false;
            GetComponent<Rigidbody2D>().gravityScale = 3;
            GetComponent<Rigidbody2D>().AddForce(new Vector3(-3, 6, 0));
            myTransform.DORotate(new Vector3(0, 0, 180), 0.1f, RotateMode.FastBeyond360);
            Invoke("OnAutoRelease", 2);
            PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position).SpinUp(1000);
            SoundManager.Instance.playSfx("kill_enemy");
        }
    }
    /// <summary>
    /// Clearing isActive makes DoTriggerExit ignore this Goomba. Destroy inside OnAutoRelease takes
    /// effect at the end of the frame, so the calls after it still run.
    /// </summary>
    private void CrushDeath() {
        if(!isDeath) {
            isDeath = true;
            GetComponent<Collider2D>().enabled = false;
            animator.Play("goomba_die");
            SoundManager.Instance.playSfx("squish_enemy");
            isActive = false;
            animator.Play("goomba_die");
            OnAutoRelease();
            moveController.StopMoving();
            PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position).SpinUp(1000);
        }
    }


    private void OnAutoRelease(){
        Destroy(gameObject);
    }




    public override void OnBelowCollideWithPlayer (Collider2D col)	{
        FreeFallDeath();
    }

    public override void OnCollideWithFireball (Collider2D col)	{
        FreeFallDeath();
    }

    public override void OnCollideWithKoopaRoot (Collider2D col)	{
        FreeFallDeath();
    }

    /// <summary>
    /// A still Brick or BlackBox acts as plain ground or wall; only a moving one kills.
    /// </summary>
    public override void OnCollideWithPlatform (Collider2D col)	{
        if(col.CompareTag("Brick")) {
            if(col.GetComponent<Brick>().IsMoving) {
                FreeFallDeath();
            }
        }
        else if(col.CompareTag("BlackBox")) {
            if(col.GetComponent<BlackBox>().IsMoving) {
                FreeFallDeath();
            }
        }

        // Path-driven and dead Goombas ignore wall bounces; free walkers start moving left if
        // stopped, else reverse away from the side they hit.
        if(!moveController.moveByPath && !isDeath) {
            // Any state other than the two sideways ones, such as just after landing, restarts a
            // leftward walk.
            if(moveController.MoveState != MoveState.MOVING_LEFT && moveController.MoveState != MoveState.MOVING_RIGHT) {
                moveController.MoveLeft();
            }
            else if(CollideFromLeft(col)) {
                moveController.MoveRight();
            }
            else if(CollideFromRight(col)) {
                moveController.MoveLeft();
            }
        }
    }

    public override void OnCollideWithStarPlayer (Collider2D col)	{
        FreeFallDeath();
    }

    public override void OnAboveCollideWithPlayer (Collider2D col)	{
        CrushDeath();
    }


    public override void OnCollideWithBoundary (Collider2D col)	{
        Destroy(gameObject);
    }


    /// <summary>
    /// Inactive (crushed) and path-driven Goombas never start falling here; the others fall once
    /// HasBackgroud returns false.
    /// </summary>
    protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)	{
        if(!isActive)
            return;
        if(!moveController.HasBackgroud(hasLeftBackground, hasRightBackground) && !moveController.moveByPath) {
            moveController.MoveDown();
        }
    }

}
