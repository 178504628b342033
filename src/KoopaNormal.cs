/*
 * Koopa enemy that walks left on activation when autoMoveOnActive is set, or drops slowly after
 * PutToWorld until a platform collision starts its walk. A stomp replaces it with a stopped
 * KoopaRoot. A fireball flips it through Death, while KoopaRoot or star-player hits knock it off
 * through the physics FreeFallDeath. Dead Koopas go back to PoolUtil two seconds later, while
 * boundary contact destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public class KoopaNormal : BaseEnemy {
    public bool autoMoveOnActive;
	

    /// <summary>
    /// Without autoMoveOnActive, the collider and run animation wait for PutToWorld.
    /// </summary>
    public override void DoActiveAction()	{
        if(autoMoveOnActive) {
            GetComponent<Collider2D>().enabled = true;
            animator.Play("koopa_run");
            moveController.MoveLeft();
        }
    }


    /// <summary>
    /// Turns the collider on and starts a slow descent; the walk only begins when
    /// OnCollideWithPlatform sees a state that is not sideways.
    /// </summary>
    public void PutToWorld() {
        animator.Play("koopa_run");
        GetComponent<Collider2D>().enabled = true;
        moveController.SlowMoveDown();
    }

    /// <summary>
    /// Not moving sideways, such as when landing, starts a leftward walk. A hit on the left turns
    /// it right, and a hit on the right turns it left; contact from neither side changes nothing.
    /// </summary>
    public override void OnCollideWithPlatform (Collider2D col)	{
        Debug.Log("OnCollideWithPlatform");
        if(moveController.MoveState != MoveState.MOVING_LEFT && moveController.MoveState != MoveState.MOVING_RIGHT) {
            Debug.Log("OnCollideWithPlatform1");
            moveController.MoveLeft();
        }
        else if(CollideFromLeft(col)) {
            Debug.Log("OnCollideWithPlatform2");
            moveController.MoveRight();
        }
        else if(CollideFromRight(col)) {
            Debug.Log("OnCollideWithPlatform3");
            moveController.MoveLeft();
        }
        else {
            Debug.Log("OnCollideWithPlatform4");
        }
    }

    public override void OnCollideWithFireball (Collider2D col)	{
        Death();
    }



    public override void OnAboveCollideWithPlayer (Collider2D col)	{
        BecomeRootKoopa();
    }

    public override void OnCollideWithKoopaRoot (Collider2D col)	{
        FreeFallDeath();
    }



    public override void OnCollideWithStarPlayer (Collider2D col)	{
        FreeFallDeath();
    }

    /// <summary>
    /// The player is bounced before removal. The KoopaRoot spawns 0.13 units below this Koopa's
    /// position, and its PutToWorld leaves it stopped.
    /// </summary>
    private void BecomeRootKoopa() {
        ForcePlayerJump();
        Vector3 pos = myTransform.position;
        pos.y -= 0.13f;
        Destroy(gameObject);
        PoolUtil.Spawn<KoopaRoot>("KoopaRoot", pos).PutToWorld();
        SoundManager.Instance.playSfx("squish_enemy");
    }

    /// <summary>
    /// Unlike FreeFallDeath, the collider stays enabled and the fall motion comes from
    /// moveController.FreeFallRotate. OnAutoRelease despawns it two seconds later.
    /// </summary>
    public void Death() {
        if(isDeath)
            return;
        isDeath = true;
        animator.Play("koopa_root_flip");
        moveController.FreeFallRotate();
        PoolUtil.Spawn<CoinNumber>("CoinNumber", myTransform.position).SpinUp(1000);
        SoundManager.Instance.playSfx("kill_enemy");
        Invoke("OnAutoRelease", 2);
    }

    /// <summary>
    /// Same physics knock-off as the Goomba's, but the two-second release returns the object to the
    /// pool instead of destroying it.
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


    public override void OnCollideWithBoundary (Collider2D col)	{
        Destroy(gameObject);
    }


    /// <summary>
    /// No path check here: any active Koopa that HasBackgroud reports as unsupported starts
    /// falling.
    /// </summary>
    protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)	{
        if(!isActive)
            return;
        if(!moveController.HasBackgroud(hasLeftBackground, hasRightBackground)) {
            moveController.MoveDown();
        }
    }

    /// <summary>
    /// Invoked by name from both deaths, so the name must stay as it is.
    /// </summary>
    private void OnAutoRelease(){
        PoolUtil.Despawn(myTransform);
    }

    protected override void ResetAll ()	{
        animator.Stop();
    }
}
