/*
 * Moves and animates a 2D platformer character. Each frame, Update reads the keyboard or the
 * public key flags and turns them into a normalized horizontal speed, with turnaround slides,
 * crouching, pipe entry, jumps and forced jumps. It then smooths that speed into a velocity and
 * passes the frame's displacement to CharacterController2D.move. Bonus and size state is gained
 * through the OnGet methods and lost through OnDangerousCollide, which drops a bonus, shrinks the
 * player through Scaler, or calls Death. Timed flags such as blinking, growing and the fire
 * cooldown are released by DOTween sequences or Invoke callbacks.
 */
using UnityEngine;
using DG.Tweening;
using JsonFx.Json;
using tk2dRuntime.TileMap;

public class Player : MonoBehaviour
{
	/// <summary>
	/// In units per second squared and negative; Update adds gravity * deltaTime to velocity.y
	/// every frame, and the jump formulas use -gravity.
	/// </summary>
	public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	/// <summary>
	/// Lerp rate used instead of groundDamping while airborne, so steering in the air responds
	/// about four times slower than on the ground.
	/// </summary>
	private float inAirDamping = 5f;
	public float jumpHeight = 3f;
	/// <summary>
	/// Pressing right gives 0.1 + 1 = 1.1, clamped to 1, and pressing left gives -0.1 - 5 = -5.1,
	/// clamped to -1, so a key selects full speed at once and only the Lerp in Update smooths it;
	/// accelerationDown also sets the decay rate after release.
	/// </summary>
	private float accelerationUp = 1f;
	private float accelerationDown = 5f;
	private float accelerationSlide = 1.5f;
	public float speed;
    private tk2dSprite sprite;
	public tk2dSpriteAnimator animator;
    private Scaler scaler;
    private bool isGrowing;
	private bool isDeath;
	private bool isWin;
	/// <summary>
	/// LARGE selects the big jump sound and makes a dangerous hit shrink the player instead of
	/// killing it.
	/// </summary>
	public BodyState bodyState;
	private bool isStarBonus;
	private bool isFlowerBonus;
	
	private EntryPipe currentEntry;
	private PipeMovement playerTween;
	/// <summary>
	/// Set for the two seconds of damage blinking, during which a further Blinking call does
	/// nothing.
	/// </summary>
	private bool isBliking;
	
	private Vector3 currentScale;
	
	public Transform fireBallPosRight;
	public Transform fireBallPosJumpRight;
	
	public Transform fireBallPosLeft;
	public Transform fireBallPosJumpLeft;
	
	private bool isFaceRight;
    /// <summary>
    /// While false, run and idle animations are not started, so the fire animation stays visible.
    /// </summary>
    private bool isFireAnimationFinish = true;
	private bool isFireDelayFinish = true;
	private HudManager command;
	private RaycastHit2D lastControllerColliderHit;
	private Vector3 velocity;
	/// <summary>
	/// Target horizontal speed as a fraction of runSpeed: -1 to 1 under key control, and ±0.5 at
	/// the start of a slide.
	/// </summary>
	private float normalizedHorizontalSpeed;
	private CharacterController2D controller;
	private Collider2D myCollider2D;
    private bool isLeft;
    /// <summary>
    /// False during a turnaround slide; Update then runs the slide branch instead of reading
    /// direction input.
    /// </summary>
    private bool slideFinish = true;
    private bool isEntrying = false;
	
    private CharacterState state;
	
	private Transform myTransform;
	
    // Use this for initialization
    void Awake()
    {
		animator = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
		currentScale = sprite.scale;
		playerTween = GetComponent<PipeMovement>();
		
        controller = GetComponent<CharacterController2D>();
        scaler = GetComponent<Scaler>();
		command = FindObjectOfType<HudManager>();
		animator.AnimationEventTriggered = HandlerAnimationEvent;
		myTransform = transform;
		myCollider2D = collider2D;
		// Called last because it uses scaler and command, which are assigned above.
		LoadPlayerState();
    }
	
	public bool FaceLeft
	{
		get
		{
			return isLeft;
		}
	}
	
	void HandlerAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
	}
	
	private bool forceJump = false;
	private bool forceMoving = false;
	/// <summary>
	/// Shared by ForceJump and ForceMoving, so calling either one overwrites the value the other
	/// uses.
	/// </summary>
	private Vector2 force;
	public void ReleaseMoving()
	{
		forceMoving = false;
	}

	protected bool hasRight()
	{
		Vector2 right = myTransform.position;
		right.x += 0.31f;
		// The ray starts 0.31 right of the pivot and reaches one unit to the right; the hit's
		// Collider2D converts to true when something was struck.
		RaycastHit2D hit = Physics2D.Raycast(right, Vector2.right, 1f);
		return hit.collider;
	}
	
	public void ForceMoving(Vector2 force)
	{
		this.force = force;
		forceMoving = true;
	}
	
	
	
	public void ForceJump(Vector2 force)
	{
		// Update applies the force on every frame while this flag is set and schedules
		// ReleaseForceJump 0.1 s later, so the boost lasts about that long.
		forceJump = true;
		this.force = force;
		SoundManager.Instance.playSfx("jump_force");
	}
	
	public void ForceStopOnMoveOutPipe()
	{
		normalizedHorizontalSpeed = 0;
	}
	
	void ReleaseForceJump()
	{
		forceJump = false;
	}
	
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Utils.ShowPause();
		}
		
		// Death and a win freeze all movement logic, but Escape still opens the pause screen.
		if (isDeath || isWin)
		{
			return;
		}
		
		if (keyFireDown || Input.GetKeyDown(KeyCode.A))
		{
			Fire();
		}
		if (forceJump)
		{
			// Both force components are treated as heights in v = sqrt(2·h·-gravity); for example,
			// force.y = 3 with gravity -25 gives sqrt(150) ≈ 12.2 units/s.
			velocity.y = Mathf.Sqrt(2f * force.y * -gravity); 
			velocity.x = Mathf.Sqrt(2f * force.x * -gravity); 
			state = CharacterState.JUMPING;
			Invoke("ReleaseForceJump", 0.1f);
		}
		
		else
		{
			if (slideFinish)
			{
				// Starting from the controller's actual velocity carries collision stops into this
				// frame; on the ground y is zeroed so gravity does not build up.
				velocity = controller.velocity;
				
				if (controller.isGrounded)
				{
					velocity.y = 0;
				}
		
				if (keyRightDown || Input.GetKey(KeyCode.RightArrow))
				{
					isFaceRight = true;
					normalizedHorizontalSpeed = 0.1f;
					normalizedHorizontalSpeed += accelerationUp;
								
					if (normalizedHorizontalSpeed > 1)
					{
						normalizedHorizontalSpeed = 1;
					}
			
					// Reversing while running left on the ground starts a slide: -0.5 keeps the
					// player moving left, and the now false slideFinish skips the running block
					// below.
					if (controller.isGrounded  && isLeft && state == CharacterState.RUNNING)
					{
						slideFinish = false;
						normalizedHorizontalSpeed = -0.5f;
						animator.Play("slide_left");
					}
			
					if (controller.isGrounded  && slideFinish)
					{
						state = CharacterState.RUNNING;
						isLeft = false;
						if (isFireAnimationFinish)
						{
							animator.Play("run_right");
							
							if (currentEntry != null && currentEntry.entry == IEntry.Horiziontal && currentEntry.CanMoveIn(myCollider2D))
							{
								playerTween.MoveIntoPipe(currentEntry);		
							}
						}
					}
				}
		
				else if (keyLeftDown || Input.GetKey(KeyCode.LeftArrow))
				{
					isFaceRight = false;
					normalizedHorizontalSpeed = -0.1f; 
					normalizedHorizontalSpeed -= accelerationDown;
					if (normalizedHorizontalSpeed < -1)
					{
						normalizedHorizontalSpeed = -1f;
					}
			
					if (controller.isGrounded && !isLeft && state == CharacterState.RUNNING)
					{
						slideFinish = false;
						normalizedHorizontalSpeed = 0.5f;
						animator.Play("slide_right");
						
					}
			
					if (controller.isGrounded && slideFinish)
					{
						isLeft = true;
						state = CharacterState.RUNNING;
						if (isFireAnimationFinish)
						{
							animator.Play("run_left");
						}
					}
				}
				else
				{
					
					// Crouching cancels horizontal input and takes its facing from the sign of
					// velocity.x; it is the only state in which a vertical pipe is entered.
					if (controller.isGrounded && (keyDownPress || Input.GetKey(KeyCode.DownArrow)))
					{
						normalizedHorizontalSpeed = 0;
						if (velocity.x >= 0)
						{
							animator.Play("shitdown_right");
							isFaceRight = true;
						}
						else
						{
							animator.Play("shitdown_left");
							isFaceRight = false;
						}
						state = CharacterState.SHITDOWN;
						
						if (currentEntry != null && currentEntry.entry ==  IEntry.Vertial && currentEntry.CanMoveIn(myCollider2D))
						{
							playerTween.MoveIntoPipe(currentEntry);
						}
					}
			
					else
					{
						// With no key held, speed decays toward zero by accelerationDown per
						// second in the isLeft direction; at 60 fps that is about 0.083 per frame,
						// so full speed reaches zero in about 12 frames.
						if (normalizedHorizontalSpeed != 0)
						{
							if (isLeft)
							{
								normalizedHorizontalSpeed = normalizedHorizontalSpeed + accelerationDown * Time.deltaTime;
								if (normalizedHorizontalSpeed >= 0)
								{
									normalizedHorizontalSpeed = 0;
								}
							}
							else
							{
								normalizedHorizontalSpeed = normalizedHorizontalSpeed - accelerationDown * Time.deltaTime;
								if (normalizedHorizontalSpeed <= 0)
								{
									normalizedHorizontalSpeed = 0;
								}
							}
						}
						
						else if (controller.isGrounded)
						{
							state = CharacterState.IDLE;
							if (isFireAnimationFinish)
							{
								if (isFaceRight)
								{
									animator.Play("idle_right");
									isFaceRight = true;
								}
								else
								{
									
									animator.Play("idle_left");
									isFaceRight = false;
								}
							}
						}
			
					}
				}
		
			}
	    
			else
			{
		
				// velocity is not reread from the controller in this branch, so the checks below
				// see the value computed at the end of the last frame; when velocity.x crosses
				// zero, the slide ends, isLeft flips and damping returns to 20.
				groundDamping = 15;
				if (isLeft)
				{
					animator.Play("slide_left");
					normalizedHorizontalSpeed = normalizedHorizontalSpeed + accelerationSlide * Time.deltaTime;
					if (velocity.x >= 0)
					{
						isLeft = !isLeft;
						slideFinish = true;
						groundDamping = 20;
					}
				}
		
				else
				{
					animator.Play("slide_right");
					normalizedHorizontalSpeed = normalizedHorizontalSpeed - accelerationSlide * Time.deltaTime;
					if (velocity.x <= 0)
					{
						isLeft = !isLeft;
						slideFinish = true;
						groundDamping = 20;
					}
				}
		    }
		
			if (controller.isGrounded)
			{
				if (keyJumpDown || Input.GetKey(KeyCode.Space))
				{
				
					state = CharacterState.JUMPING;
					// With jumpHeight 3 and gravity -25 this is sqrt(150) ≈ 12.2 units/s, the
					// speed needed to rise 3 units; GetKey is used, so a held key jumps again on
					// landing.
					velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity); 
					if (velocity.x >= 0)
					{
						animator.Play("jump_right");
					}
					else
					{
						animator.Play("jump_left");				
					}
					
					if (bodyState == BodyState.LARGE)
					{
						SoundManager.Instance.playSfx("jump_big");
					}
					else
					{
						SoundManager.Instance.playSfx("jump_small");
					}
				}
			}
		}
		
		
		// While airborne, these lines override the animation and state chosen above, so Fire uses
		// the jump spawn points.
		if (!controller.isGrounded)
		{
			if (isFaceRight)
			{
				animator.Play("jump_right");
			}
			else
			{
				animator.Play("jump_left");
			}
			state = CharacterState.JUMPING;
			
		}
		
	    var smoothedMovementFactor = controller.isGrounded ? groundDamping : inAirDamping;
		
		if (forceMoving)
		{
			// ForceMoving adds force.x on top of the input speed as the Lerp target.
			velocity.x = Mathf.Lerp(velocity.x, normalizedHorizontalSpeed * runSpeed + force.x, Time.deltaTime * smoothedMovementFactor);
		}
		else
		{
        	velocity.x = Mathf.Lerp(velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		}
        velocity.y += gravity * Time.deltaTime;
        // move takes a displacement, so the velocity is scaled by deltaTime.
        controller.move( velocity * Time.deltaTime );
	}

	public void Fire()
	{
		// The fire animation is released after 0.02 s and the next shot after 0.2 s, which allows
		// at most about five shots per second.
		if (isFlowerBonus && isFireDelayFinish)
		{	
			Vector3 spawnPosition = Vector3.zero;
			if (state == CharacterState.JUMPING)
			{
				spawnPosition = isFaceRight? fireBallPosJumpRight.position :fireBallPosJumpLeft.position;
			}
			else
			{
				spawnPosition = isFaceRight? fireBallPosRight.position :fireBallPosLeft.position;
			}
			FireBall ball = PoolUtil.Spawn<FireBall>("FireBall", spawnPosition);
			// true makes the ball travel left.
			ball.Shoot(!isFaceRight);
			isFireAnimationFinish = false;
			isFireDelayFinish = false;
			animator.Play(isFaceRight? "player_fire_right" :"player_fire_left");
			Invoke("OnFireFinish", 0.02f);
			Invoke("OnFireDelayFinish", 0.2f);
		}
	}
	
	private void OnFireDelayFinish()
	{
		isFireDelayFinish = true;
	}
	
	public bool IsStarBonus
	{
		get
		{
			return isStarBonus;
		}
	}
	
	public bool IsFlowerBonus
	{
		get
		{
			return isFlowerBonus;
		}
	}
	
	void OnFireFinish()
	{
		isFireAnimationFinish = true;
	}
	
	public Vector3 CurrentPosition()
	{
		return myTransform.position;
	}
	
	public void OnGetStarBonus(float starTime)
	{
		isStarBonus = true;
		scaler.Blink();
		// Star lasts starTime, then main music returns but invulnerability holds 2 s more while
		// blinking; a new star replaces the timer of one still running.
		DOTween.Kill(this);
		DOTween.Sequence().SetTarget(this).AppendInterval(starTime).AppendCallback(() => {
			SoundManager.Instance.playMusic("music_main", 1);
		}).AppendInterval(2).AppendCallback(() =>{
			isStarBonus = false;
			scaler.StopBlink();
		});
		SoundManager.Instance.playMusic("17_hurry_starman", 1);
	}
	
	public void OnGetFlowerBonus()
	{
		isFlowerBonus = true;
		if (command != null)
		{
			command.BlinkHand();
			command.ShowFireButton();
		}
		Blinking();
	}
	
	public void OnDangerousCollide()
	{
		// Growing or shrinking gives a one-second immunity. ResetAllBonus clears the flower first
		// and clears the star only when there is no flower, so each hit removes one bonus before
		// size is lost.
		if (isGrowing) return;
		
		if (IsBonusing())
		{
			if (isFlowerBonus)
			{
				command.HideFireButton();
			}
			SoundManager.Instance.playSfx("loss_bonus");
			ResetAllBonus();
			Blinking();
		}
		else
		{
			if (bodyState == BodyState.SMALL)
			{
				Death();
			}
			else
			{
				SoundManager.Instance.playSfx("loss_bonus");
				Blinking();
				GrowDown();
			}
		}
	}
	
	void Blinking()
	{
		if (isBliking || isDeath) return;
		isBliking = true;
		scaler.Blink();
		// The scaler.StopBlink call below kills the tween id that every Blink call shares, so it
		// also ends any other blink still running then.
		DOTween.Sequence().AppendInterval(2).AppendCallback(() =>{
			isBliking = false;
			scaler.StopBlink();
		});
	}
	
	public void OnGetMushroomBonus()
	{
		// No effect when already large; bodyState changes only when the one-second sequence ends,
		// and isGrowing blocks damage until then.
		if (bodyState == BodyState.LARGE) return;
		isGrowing = true;
        Blinking();
        animator.Pause();
        scaler.GrowUp(isLeft, 0.5f, 1f);
		SoundManager.Instance.playSfx("item_rise");
		DOTween.Sequence().AppendInterval(1f).AppendCallback(()=> {
			isGrowing = false;
			bodyState = BodyState.LARGE;
            animator.Resume();
		});
	}
	
	public void Death()
	{
		// Runs once. The upward rigidbody push with gravity scale 3 plays the death fall, and
		// disabling the collider stops further triggers.
		if (!isDeath)
		{
			isDeath = true;
			
			if (velocity.x >= 0)
			{
				animator.Play("death_right");
			}
			else
			{
				animator.Play("death_left");
			}
	        bodyState = BodyState.SMALL;
			isFlowerBonus = false;
			isStarBonus = false;
			rigidbody2D.gravityScale = 3;
			rigidbody2D.velocity = new Vector3(0, 10, 0);
			// The life count is decremented and kept at zero or above, and it is saved before
			// GameOver or GameRestart runs.
			int currentLife = PrefManager.CurrentLife() - 1;
			if (currentLife < 0)
			{
				currentLife = 0;
			}
			scaler.StopBlink();
			GetComponent<Collider2D>().enabled = false;
			
			PrefManager.SaveCurrentLife(currentLife);
			PrefManager.SavePlayerState(this);
			if (currentLife == 0)
			{
				GameManager.Instance.GameOver();
			}
			else
			{
				GameManager.Instance.GameRestart();
			}
			SoundManager.Instance.playSfx("08-you-re-dead");
	        GoogleAnalyticManager.Instance.ReportEvent("Level" + PrefManager.GetCurrentLevel(), ": Death");
		}
	}
	
	
	
	public void GrowDown()
	{
		isGrowing = true;
        animator.Pause();
        scaler.GrowDown(isLeft, 1f);
		SoundManager.Instance.playSfx("item_rise");
		DOTween.Sequence().AppendInterval(1f).AppendCallback(()=> {
			isGrowing = false;
			bodyState = BodyState.SMALL;
            animator.Resume();
		});
	}
	
	public bool IsBonusing()
	{
		return isStarBonus || isFlowerBonus;
	}
	
	void ResetAllBonus()
	{
		if (isFlowerBonus)
		{
			isFlowerBonus = false;
		}
		else if (isStarBonus)
		{
			isStarBonus = false;
			SoundManager.Instance.playMusic("music_main");
		}
	}
	
	public CharacterState State
	{
		get
		{
			return state;
		}
	}
	
	public void SetIdle()
	{
		if (isFaceRight)
		{
			animator.Play("idle_right");
		}
		else
		{
			animator.Play("idle_left");
		}
	}
	
	public Scaler Scaler
	{
		get
		{
			return scaler;
		}
	}
	
	public bool IsJumping
	{
		get
		{
			return state == CharacterState.JUMPING;
		}
	}
	
	public bool IsWin
	{
		get
		{
			return isWin;
		}
		set
		{
			// Setting this stops Update's movement logic and zeroes the target speed.
			isWin = value;
			if (isFaceRight)
			{
				animator.Play("idle_right");
			}
			else
			{
				animator.Play("idle_left");
			}
			normalizedHorizontalSpeed = 0;
		}
	}
	
	
	public CharacterController2D Controller
	{
		get
		{
			return controller;
		}
		
	}
	
	public void SetSpriteScale(Vector3 newScale)
	{
		currentScale = newScale;
	}
	
	public void SetCurrentEntryPipe(EntryPipe pipe)
	{
		currentEntry = pipe;
	}

	public bool keyRightPress
	{
		get;
		set;
	}
	
	public bool keyLeftPress
	{
		get;
		set;
	}
	
	public bool keyDownPress
	{
		get;
		set;
	}
	
	public bool keyUpPress
	{
		get;
		set;
	}
	
	
	public bool keyDownDown
	{
		get;
		set;
	}
	
	public bool keyUpDown
	{
		get;
		set;
	}
	
	/// <summary>
	/// Read in Update together with the matching arrow keys and never cleared here, so whoever sets
	/// them must also reset them.
	/// </summary>
	public bool keyRightDown
	{
		get;
		set;
	}
	
	public bool keyLeftDown
	{
		get;
		set;
	}
	
	public bool keyJumpPress
	{
		get;
		set;
	}
	
	public bool keyJumpDown
	{
		get;
		set;
	}
	
	
	public bool keyFirePress
	{
		get;
		set;
	}
	
	public bool keyFireDown
	{
		get;
		set;
	}

	public void LoadPlayerState()
	{
		// Restores a saved large body with a quick 0.1 s growth and shows the fire button again
		// when a saved flower bonus exists.
		if (PrefManager.IsLargeBody())
		{
			bodyState = BodyState.LARGE;
			scaler.GrowUp(isLeft, 0.1f, 1);
		}
		isFlowerBonus = PrefManager.IsFlowerBonus();
		if (isFlowerBonus)
		{
			command.ShowFireButton();
		}
	}
}
