// Small working replacement for prime31's CharacterController2D: move(delta) moves the object by
// delta, x then y, stopping at solid (non-trigger) colliders of other objects that are not on its
// own layer; a floor up to 0.1 above its feet lifts it, as the controller's skin would. It is
// grounded when a move down was stopped, and velocity is the move made over Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	const float Epsilon = 1e-4f;
	const float StepTolerance = 0.1f;

	public float skinWidth = 0.02f;
	public bool isGrounded { get; private set; }

	[System.NonSerialized]
	public Vector3 velocity;

	public void move(Vector3 deltaMovement)
	{
		BoxCollider2D own = GetComponent<BoxCollider2D>();
		Vector2 min, max;
		own.GetBox(out min, out max);
		List<Vector2[]> solids = new List<Vector2[]>();
		foreach (Collider2D col in Physics2D.Colliders())
		{
			if (col.isTrigger || col.gameObject == gameObject || col.gameObject.layer == gameObject.layer) continue;
			Vector2 sMin, sMax;
			col.GetBox(out sMin, out sMax);
			solids.Add(new[] { sMin, sMax });
		}

		// A floor a little above the feet (a platform rising into them) still holds the body up.
		float dx = deltaMovement.x;
		foreach (Vector2[] s in solids)
		{
			if (s[0].y >= max.y - Epsilon || s[1].y <= min.y + StepTolerance) continue;
			if (dx > 0f && s[0].x >= max.x - Epsilon) dx = Mathf.Min(dx, Mathf.Max(0f, s[0].x - max.x));
			if (dx < 0f && s[1].x <= min.x + Epsilon) dx = Mathf.Max(dx, Mathf.Min(0f, s[1].x - min.x));
		}
		min.x += dx;
		max.x += dx;

		float dy = deltaMovement.y;
		foreach (Vector2[] s in solids)
		{
			if (s[0].x >= max.x - Epsilon || s[1].x <= min.x + Epsilon) continue;
			if (dy > 0f && s[0].y >= max.y - Epsilon) dy = Mathf.Min(dy, Mathf.Max(0f, s[0].y - max.y));
			if (deltaMovement.y <= 0f && s[1].y <= min.y + StepTolerance && s[1].y >= min.y + dy - Epsilon) dy = Mathf.Max(dy, s[1].y - min.y);
		}

		isGrounded = deltaMovement.y <= 0f && dy > deltaMovement.y;
		transform.position += new Vector3(dx, dy, 0f);
		if (Time.deltaTime > 0f) velocity = new Vector3(dx, dy, 0f) / Time.deltaTime;
	}
}
