/*
 * Moves a tk2d sprite either along an HOPath tween or by setting its Rigidbody2D velocity, and
 * records the last requested direction in a MoveState. With moveByPath, Awake fetches the path and
 * StartMovingByPath starts an endless linear back-and-forth tween. Otherwise MoveLeft, MoveRight,
 * MoveUp and the fall methods replace the velocity outright, and the sideways ones flip the sprite
 * to face the direction. StopMoving pauses the tween or zeroes the velocity, and HasBackgroud
 * checks the current direction against a pair of flags.
 */
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Path;

public enum MoveState
{
    MOVING_LEFT,
    MOVING_RIGHT,
    UPPING,
    FALLING,
    STOP
}
public class Movement : MonoBehaviour
{
    public float speed = 2f;
    public bool moveByPath;
    /// <summary>
    /// Read and flipped only by InvertFly.
    /// </summary>
    bool movingLeft = true;
    Transform myTransfrom;
    MoveState moveState;
    tk2dSprite sprite;
    /// <summary>
    /// Copy of the sprite's starting scale; only the sign of x is changed, so any other scaling
    /// survives direction changes.
    /// </summary>
    Vector3 currentScale;

    HOPath movePath;
    Holoville.HOTween.Tweener tweener;
    Rigidbody2D mRigidBody2D;

    float duration;
    void Awake()
    {
        myTransfrom = transform;
        sprite = GetComponent<tk2dSprite>();

        currentScale = sprite.scale;
        // moveByPath is read here only once, so it must be set before Awake; turning it on later
        // leaves movePath null.
        if (moveByPath)
        {
            movePath = GetComponent<HOPath>();
        }
        mRigidBody2D = GetComponent<Rigidbody2D>();
    }

    public void StartMovingByPath()
    {
        // Duration is the straight distance from the first to the last path point divided by
        // speed, not the length along the path: points 6 units apart at speed 2 give 3 seconds per
        // leg. Loops(-1, Yoyo) repeats forever, reversing each time.
        float duration = Vector3.Distance(movePath.Points[0], movePath.Points[movePath.Points.Length - 1]) / speed;
        tweener = HOTween.To(myTransfrom, duration,
            new TweenParms()
            .Prop("position", movePath.MakePlugVector3Path().Is2D(false))
            .Ease(EaseType.Linear)
            .Loops(-1, Holoville.HOTween.LoopType.Yoyo)
            );

    }

    /// <summary>
    /// Schedules itself again on completion, so once started it flips direction and mirrors the
    /// sprite every duration seconds without end.
    /// </summary>
    void InvertFly()
    {
        DOTween.Sequence()
       .AppendInterval(duration)
       .OnComplete(() =>
       {
           movingLeft = !movingLeft;
           if (movingLeft)
           {
               sprite.scale = Vector3.one;
           }
           else
           {
               sprite.scale = new Vector3(-1, 1, 1);
           }
           InvertFly();
       });
    }

    public void MoveDown()
    {
        moveState = MoveState.FALLING;

        mRigidBody2D.velocity = Vector2.zero;
        // Moves down at twice speed: with speed 2 the body falls at 4 units per second.
        mRigidBody2D.velocity = Vector2.up * (-2 * speed);

    }

    public void MoveUp()
    {
        moveState = MoveState.UPPING;

        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.up * (2 * speed);
    }

    public void SlowMoveDown()
    {
        moveState = MoveState.FALLING;

        mRigidBody2D.velocity = Vector2.up * (-2 * speed);
    }

    public void MoveLeft()
    {
        moveState = MoveState.MOVING_LEFT;
        // Left faces with a positive x scale and right with a negative one, whatever the sign was
        // before.
        currentScale.x = currentScale.x > 0 ? currentScale.x : -currentScale.x;
        sprite.scale = currentScale;

        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = -speed * Vector2.right;
    }

    public void MoveRight()
    {
        moveState = MoveState.MOVING_RIGHT;

        currentScale.x = currentScale.x > 0 ? -currentScale.x : currentScale.x;
        sprite.scale = currentScale;

        mRigidBody2D.velocity = Vector2.zero;
        mRigidBody2D.velocity = Vector2.right * speed;
    }

    public void StopMoving()
    {
        moveState = MoveState.STOP;
        // Path movers are paused rather than zeroed, so StartMovingByPath must have run first to
        // create the tweener.
        if (moveByPath)
        {
            StopTween();
        }
        else
        {
            mRigidBody2D.velocity = Vector2.zero;
        }
    }

    public void FreeFallRotate()
    {
        moveState = MoveState.FALLING;
        // The collider is turned off so the body falls through everything. Rotation is unlocked,
        // gravity is raised to 3, and the body is flung up and to the left.
        GetComponent<Collider2D>().enabled = false;
        mRigidBody2D.fixedAngle = false;
        mRigidBody2D.gravityScale = 3f;
        mRigidBody2D.velocity = new Vector3(-3, 6, 0);
    }

    public MoveState MoveState
    {
        get
        {
            return moveState;
        }
    }

    public bool HasBackgroud(bool hasLeftBackground, bool hasRightBackground)
    {
        // && binds tighter than ||, so this is true only while moving left with a left background
        // or right with a right one; STOP, UPPING and FALLING always give false.
        if (moveState == MoveState.MOVING_LEFT && hasLeftBackground || moveState == MoveState.MOVING_RIGHT && hasRightBackground)
        {
            return true;
        }
        return false;
    }

    #region Tiled Util
    public void StopTween()
    {
        tweener.Pause();
    }
    #endregion
}
