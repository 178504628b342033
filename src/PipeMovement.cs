/*
 * Carries the player through pipes with tweens while its Player component is disabled and its
 * sprite is drawn at sorting order 1. Entering ends with a fade, the idle state and a swap between
 * the main and bonus maps. Exiting restores control and sorting order 4. The code expects to share
 * a GameObject with Player.
 */
using UnityEngine;
using DG.Tweening;

public class PipeMovement : MonoBehaviour {
    Player player;
    Transform myTransform;
    MapManager mapManager;
    bool inMainMap = true;
    public float movePipeSpeed = 1f;

    void Start () {
        player = GetComponent<Player>();
        mapManager = FindObjectOfType<MapManager>();
        myTransform = transform;
    }


    /// <summary>
    /// The duration is the absolute distance divided by movePipeSpeed, so the speed is the same
    /// both ways: -3 units at speed 1.5 take 2 s. The callback runs after the tween ends.
    /// </summary>
    void MoveHoriziontal(float distance, System.Action callback ) {
        DOTween.Sequence().Append(myTransform.DOMoveX(myTransform.position.x + distance, (distance < 0 ? -distance : distance)/movePipeSpeed)).AppendCallback(()=>{
            callback();
        });

    }

    void MoveVertical(float distance, System.Action callback ) {
        DOTween.Sequence().Append(myTransform.DOMoveY(myTransform.position.y + distance, (distance < 0 ? -distance : distance)/movePipeSpeed)).AppendCallback(()=>{
            callback();
        });
    }

    /// <summary>
    /// inMainMap flips on each call, so the calls alternate between the bonus map and the main map.
    /// </summary>
    public void SetupMap() {
        if(inMainMap) {
            mapManager.SetupBonusMap();
        }
        else {
            mapManager.SetupMainMap();
        }
        inMainMap = !inMainMap;
    }

    /// <summary>
    /// The pipe's player collision is switched off so the player can sink into it. Entering leaves
    /// player.enabled false, and within this class only MoveOutPipe turns it back on.
    /// </summary>
    public void MoveIntoPipe(EntryPipe entryPipe ) {
        SoundManager.Instance.playSfx("down_pipe");
        player.enabled = false;
        player.GetComponent<tk2dSprite>().SortingOrder = 1;
        entryPipe.DisableCollidePlayer();
        if(entryPipe.entry == IEntry.Horiziontal) {
            MoveHoriziontal(player.Scaler.CurrentWidth, ()=> {
                FadeEffect.FadeIn(1, 1);
                player.SetIdle();
                entryPipe.ReenableCollidePlayer();
                SetupMap();
            });
        }
        else {
            // Vertical pipes first centre the player on the pipe's x, then lower it by its own
            // height.
            Vector3 pos = GameManager.Instance.PlayerTrans.position;
            pos.x = entryPipe.transform.position.x;
            player.transform.position = pos;
            MoveVertical(-player.Scaler.CurrentHeigh, ()=> {
                FadeEffect.FadeIn(1, 1);
                entryPipe.ReenableCollidePlayer();
                player.SetIdle();
                SetupMap();
            });
        }
    }

    /// <summary>
    /// The player starts at the pipe centre; horizontal exits then move left by half the pipe
    /// width.
    /// </summary>
    public void MoveOutPipe(EntryPipe entryPipe, bool up) {
        GameManager.Instance.PlayerTrans.position = entryPipe.transform.position;

        player.enabled = false;
        player.GetComponent<tk2dSprite>().SortingOrder = 1;
        entryPipe.DisableCollidePlayer();
        if(entryPipe.entry == IEntry.Horiziontal) {

            MoveHoriziontal(-entryPipe.Width/2, ()=> {
                entryPipe.ReenableCollidePlayer();
                player.SetIdle();
                player.enabled = true;
                player.GetComponent<tk2dSprite>().SortingOrder = 4;
            });

        }
        else {
            // Moves half the pipe height plus half the player height: a pipe of 2 and a player of
            // 1 give 1.5 units, upward when up is true.
            MoveVertical(up ? entryPipe.Heigh*0.5f + player.Scaler.CurrentHeigh*0.5f :-(entryPipe.Heigh*0.5f + player.Scaler.CurrentHeigh*0.5f), ()=> {
                player.SetIdle();
                player.enabled = true;
                player.GetComponent<tk2dSprite>().SortingOrder = 4;
                entryPipe.ReenableCollidePlayer();
            });
        }
    }
}
