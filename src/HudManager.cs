/*
 * Turns on-screen HUD input into flags on the Player cached from GameManager in Start, and
 * refreshes the score, coin and life labels. Update polls a virtual d-pad each frame for left and
 * right. The button handlers come in pairs: Down sets both a one-shot Down flag and a held Press
 * flag, and Up or Release clears them. An Invoke after 0.05 seconds also clears the Down flag on
 * its own, and several handlers swap the button sprite between its idle and active names. The
 * replay handler picks the next scene from the level stored in PrefManager.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class HudManager : MonoBehaviour {

    /// <summary>
    /// Set in Start; Update and every handler write to it, so they assume GameManager already holds
    /// a Player by then.
    /// </summary>
    private Player playerInputController;

	// Use this for initialization
	void Start () {
		this.playerInputController = GameManager.Instance.Player;
	}

    public tk2dSlicedSprite spriteRight;
    public tk2dSlicedSprite spriteLeft;

    public tk2dSlicedSprite spriteJump;
    public tk2dSlicedSprite spriteFire;
    public tk2dSlicedSprite spriteDown;

    public tk2dUIItem buttonDown;

    public GameObject buttonFire;
    public GameObject hand;

    public tk2dTextMesh score;
    public tk2dTextMesh coin;
    public tk2dTextMesh life;

    private VCDPadBase dpad;
    
    public Camera cam;

	// Update is called once per frame
	void Update () {
        // The d-pad is looked up by name until it exists, so a missing "dpad" only costs a lookup
        // each frame rather than an error.
        if (dpad == null)
        {
            dpad = VCDPadBase.GetInstance("dpad");
        }

		if (dpad)
		{
            // Left and Right are exclusive: the one pressed sets its own flag and clears the
            // other. Up leaves both flags as they were, while Down or no input clears both.
            if (dpad.Left)
            {
                playerInputController.keyLeftDown = true;
                playerInputController.keyRightDown = false;
            }
            else if (dpad.Right)
            {
               playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = true;
            }
            else if (dpad.Up)
            {
            }
            else if (dpad.Down)
            {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            }
            else
            {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            }
		}
	}

    #region --[ CALL BUTTON EVENTS ]---

    /// <summary>
    /// Game over resets the stored level to 1 and reloads it, and a win advances it. Winning at
    /// level 2 saves 3, refills lives and loads "LevelNew3"; losing at level 3 saves 1 and loads
    /// "LevelNew1".
    /// </summary>
    public void OnReplayClick()
    {

        if (GameManager.Instance.IsGameOver)
        {
            PrefManager.SaveCurrentLevel(1);
        }
        if (GameManager.Instance.IsWin)
        {
            int nextLevel = PrefManager.GetCurrentLevel() + 1;
            PrefManager.SaveCurrentLevel(nextLevel);
            PrefManager.ResetLife();
            Application.LoadLevel("LevelNew" + nextLevel);
        }
        else
        {
            Application.LoadLevel("LevelNew" + PrefManager.GetCurrentLevel());
        }
    }

    #region DOWN
    

    public void OnDownClick()
    {
        playerInputController.keyDownPress = true;
    }

    /// <summary>
    /// Down is a pulse and Press a hold: OnDownAutoUp clears the Down flag 0.05 seconds later even
    /// while the button is still held, and Press lasts until OnDownRelease.
    /// </summary>
    public void OnDownDown()
    {
        playerInputController.keyDownDown = true;
        playerInputController.keyDownPress = true;

        this.spriteDown.SetSprite("control_circle_down_act");

        // Invoke finds the method by its name string, so renaming OnDownAutoUp silently stops the
        // flag from clearing.
        Invoke("OnDownAutoUp", 0.05f);
    }
    public void OnDownUp()
    {
        playerInputController.keyDownDown = false;
    }

    public void OnDownRelease()
    {
        playerInputController.keyDownPress = false;
        this.spriteDown.SetSprite("control_circle_down");
    }

    private void OnDownAutoUp()
    {
        playerInputController.keyDownDown = false;
    }

    #endregion


    #region UP

    public void OnUpClick()
    {
        playerInputController.keyUpPress = true;
    }

    public void OnUpDown()
    {
        playerInputController.keyUpDown = true;
        playerInputController.keyUpPress = true;
        Invoke("OnUpAutoUp", 0.05f);
    }
    public void OnUpUp()
    {
        playerInputController.keyUpDown = false;
    }

    public void OnUpRelease()
    {
        playerInputController.keyUpPress = false;
    }

    private void OnUpAutoUp()
    {
        playerInputController.keyUpDown = false;
    }
    #endregion

    #region Control1 (Jump)
    public void OnCtrl1Click()
    {

    }

    public void OnCtrl1Down()
    {
        playerInputController.keyJumpDown = true;
        playerInputController.keyJumpPress = true;
        this.spriteJump.SetSprite("control_circle_act");

        Invoke("OnCtrl1AutoUp", 0.05f);
    }

    public void OnCtrl1Up()
    {
        playerInputController.keyJumpDown = false;
    }

    public void OnCtrl1Release()
    {
        playerInputController.keyJumpPress = false;
        this.spriteJump.SetSprite("control_circle");
    }

    private void OnCtrl1AutoUp()
    {
        playerInputController.keyJumpDown = false;
    }
    #endregion

    #region Control2 (Fire)

    public void OnCtrl2Click()
    {

    }

    /// <summary>
    /// Fire's Up handler is empty, so keyFireDown is cleared only by OnCtrl2AutoUp.
    /// </summary>
    public void OnCtrl2Down()
    {
        playerInputController.keyFireDown = true;
        playerInputController.keyFirePress = true;
        this.spriteFire.SetSprite("control_circle_fire_active");
        Invoke("OnCtrl2AutoUp", 0.05f);
    }

    public void OnCtrl2Up()
    {
    }

    public void OnCtrl2Release()
    {
        playerInputController.keyFirePress = false;
        this.spriteFire.SetSprite("control_circle_fire");

    }

    #region AUTO UP

    private void OnCtrl2AutoUp()
    {
        playerInputController.keyFireDown = false;
    }
    #endregion

    #endregion

    #region Pause

    public void OnPauseClick()
    {
        SoundManager.Instance.playSfx("click");
        Utils.ShowPause();

    }

    #endregion

    /// <summary>
    /// Five toggles at half-second steps make the blink last about 2.5 seconds.
    /// </summary>
    public void BlinkHand()
    {
        StartCoroutine(StartBlink(5));
    }

    #endregion


    public void ShowFireButton()
    {
        buttonFire.SetActive(true);
    }

    public void HideFireButton()
    {
        buttonFire.SetActive(false);
    }


    /// <summary>
    /// Each half second the hand is shown or hidden in turn. With time 5 it goes on, off, on, off,
    /// on, and is then hidden, so it always ends invisible; a time of zero or less hides it at
    /// once.
    /// </summary>
    IEnumerator StartBlink(int time)
    {
        bool isActive = true;
        while (time > 0)
        {
            yield return new WaitForSeconds(0.5f);
            hand.SetActive(isActive);
            isActive = !isActive;
            time--;
        }

        hand.SetActive(false);


        yield return null;
    }

    public void UpdateScore(int score)
    {
        // The score label carries a "Score " prefix, while the coin and life labels show the bare
        // number.
        this.score.text = "Score " + score.ToString();
    }

    public void UpdateCoin(int coin)
    {
        this.coin.text = coin.ToString();
    }

    public void UpdateLife(int life)
    {
        this.life.text = life.ToString();
    }
}
