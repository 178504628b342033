/*
 * Blinks the player's sprite and steps its size between small and large. Blink toggles the
 * MeshRenderer every 0.03 s through a DOTween sequence with id 11, and StopBlink kills that id and
 * shows the mesh again. GrowUp and GrowDown move the sprite scale through three steps with
 * ResetScaleAndPosition. They then set the matching BoxCollider2D size, and currentHeigh tracks
 * the height for the next position shift.
 */
using UnityEngine;
using DG.Tweening;

public class Scaler : MonoBehaviour {
	
	private Transform myTransfrom;
	private tk2dSprite sprite;
	
	public float heigh;
	private bool activeState = false;
	private MeshRenderer mesh;
    private BoxCollider2D boxCollider2D;
    private float currentHeigh;
    private float currentWidth;
    private Player player;
    void Awake()
    {
        myTransfrom = transform;
        sprite = GetComponent<tk2dSprite>();
        mesh = GetComponent<MeshRenderer>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        player = GetComponent<Player>();
        currentHeigh = heigh;
    }
	
	public void Blink()
	{
		// At most 1000 loops of 0.03 s, which is about 30 s; OnComplete leaves the mesh visible.
		// If the object is inactive, the loop kills itself.
		DOTween.Sequence().AppendInterval(.03f).AppendCallback(() => {
			if (!gameObject.activeSelf)
			{
				DOTween.Kill(11, false);
				return;
			}
			activeState = !activeState; mesh.enabled = activeState;
		}).SetLoops(1000).SetId(11).OnComplete(()=>{
			if (!gameObject.activeSelf)
			{
				DOTween.Kill(11, false);
				return;
			}
			activeState = true;
			mesh.enabled = true;
		});
	}
	
	public void StopBlink()
	{
		// complete is false, so OnComplete does not run; the mesh is made visible here instead.
		DOTween.Kill(11, false);
		mesh.enabled = true;
	}
	
	private void ResetScaleAndPosition(bool isLeft, float ratio, bool isGrowUp)
    {
		// Height is heigh * ratio / 0.7, so ratio 0.7 gives heigh itself. The y shift is half the
		// height change; for example, with heigh 0.7, going from 0.7 to 0.8 moves the object up
		// 0.05.
		float newHeigh = isGrowUp? heigh * ratio / 0.7f : heigh * ratio / 0.7f;
		myTransfrom.position = new Vector3(myTransfrom.position.x, myTransfrom.position.y - currentHeigh * 0.5f + newHeigh * 0.5f);
		currentHeigh = newHeigh;
		sprite.scale = new Vector3(Mathf.Abs(ratio), Mathf.Abs(ratio), Mathf.Abs(ratio));
		player.SetSpriteScale(sprite.scale);
	}
	
	public void GrowUp(bool isLeft, float duration, float targetScale)
    {
        // Player.Update stops until the last step restores it along with the large collider.
        player.enabled = false;
		ResetScaleAndPosition(isLeft, 0.8f, true);
		DOTween.Sequence().AppendInterval(duration * 0.5f).AppendCallback(delegate{
				ResetScaleAndPosition(isLeft, 0.9f, true);
		}).AppendInterval(duration * 0.5f).AppendCallback(delegate{
			ResetScaleAndPosition(isLeft, 1f, true);}).AppendCallback(delegate{
            boxCollider2D.size = new Vector2(0.48f, 0.96f);
            player.enabled = true;
            GetComponent<CharacterController2D>().skinWidth = 0.02f;
        });
    }
	
	public void GrowDown(bool isLeft, float duration)
    {
		ResetScaleAndPosition(isLeft, 0.9f, false);
		DOTween.Sequence().AppendInterval(duration * 0.5f).AppendCallback(delegate{
				ResetScaleAndPosition(isLeft, 0.8f, false);
		}).AppendInterval(duration * 0.5f).AppendCallback(delegate{
			ResetScaleAndPosition(isLeft, 0.7f, false);}).AppendCallback(delegate{
			boxCollider2D.size = new Vector2(0.34f, 0.672f);
			GetComponent<CharacterController2D>().skinWidth = 0.02f;
			
		});
	}
    
    public float CurrentHeigh
    {
        get
        {
            return currentHeigh;
        }
    }
    
    public float CurrentWidth
    {
        get
        {
            return GetComponent<BoxCollider2D>().size.x;
        }
    }
}
