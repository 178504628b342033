// Stand-in for Unity's 2D physics, kept small: rigidbodies move by their velocity under gravity
// (no solid collision response), box colliders report OnTriggerEnter2D/OnTriggerExit2D when a
// trigger overlaps another box, and ray and line casts find the first box along a segment.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// The project's tags and layers settings.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Player", 8 }, { "NGUI", 9 }
		};

		public int value;

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Collider2D : Behaviour
	{
		static int nextId;
		internal readonly int id = ++nextId;
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 Size { get { return Vector2.zero; } }

		internal void GetBox(out Vector2 min, out Vector2 max)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector2 center = (Vector2)t.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
			Vector2 half = new Vector2(Math.Abs(Size.x * scale.x), Math.Abs(Size.y * scale.y)) * 0.5f;
			min = center - half;
			max = center + half;
		}

		internal bool Simulated
		{
			get { return enabled && !IsDestroyed && gameObject.activeInHierarchy && !gameObject.isAsset; }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Size { get { return size; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		public bool fixedAngle;

		/// <summary>A force over one physics step, as ForceMode2D.Force applies it.</summary>
		public void AddForce(Vector2 force)
		{
			// Velocity changes here even when isKinematic is set, whereas Unity's kinematic bodies
			// ignore forces.
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}

	public class HingeJoint2D : Behaviour
	{
		public Vector2 anchor;
		public Vector2 connectedAnchor;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		const int IgnoreRaycastLayer = 2;

		static HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<long, Collider2D[]> pairs = new Dictionary<long, Collider2D[]>();

		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider2D col = c as Collider2D;
					if (col != null && col.Simulated) found.Add(col);
				}
			}
			return found;
		}

		static bool Overlap(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax)
		{
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
		}

		/// <summary>Where the segment from start by delta first meets the box: 0 when it starts inside, -1 when it misses.</summary>
		internal static float Entry(Vector2 start, Vector2 delta, Vector2 min, Vector2 max)
		{
			float tMin = 0f, tMax = 1f;
			for (int axis = 0; axis < 2; axis++)
			{
				float s = axis == 0 ? start.x : start.y;
				float d = axis == 0 ? delta.x : delta.y;
				float lo = axis == 0 ? min.x : min.y;
				float hi = axis == 0 ? max.x : max.y;
				if (Math.Abs(d) < 1e-9f)
				{
					if (s < lo || s > hi) return -1f;
					continue;
				}
				float t1 = (lo - s) / d, t2 = (hi - s) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			RaycastHit2D hit = new RaycastHit2D();
			Vector2 delta = end - start;
			float best = float.MaxValue;
			foreach (Collider2D col in Colliders())
			{
				if (col.gameObject.layer == IgnoreRaycastLayer) continue;
				Vector2 min, max;
				col.GetBox(out min, out max);
				float t = Entry(start, delta, min, max);
				if (t >= 0f && t < best)
				{
					best = t;
					hit.collider = col;
				}
			}
			return hit;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			Vector3 dir = direction;
			dir.Normalize();
			return Linecast(origin, origin + (Vector2)dir * distance);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// Unity's default distance is unlimited, but here the ray stops 100000 units from the
			// origin.
			return Raycast(origin, direction, 100000f);
		}

		static long Key(Collider2D a, Collider2D b)
		{
			return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		}

		/// <summary>One physics step: bodies move, then trigger enter and exit messages go out.</summary>
		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb == null) continue;
				if (!rb.isKinematic) rb.velocity += gravity * (rb.gravityScale * dt);
				rb.transform.position += (Vector3)(rb.velocity * dt);
			}

			List<Collider2D> colliders = Colliders();
			Vector2[] mins = new Vector2[colliders.Count], maxs = new Vector2[colliders.Count];
			for (int i = 0; i < colliders.Count; i++) colliders[i].GetBox(out mins[i], out maxs[i]);
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> entered = new List<Collider2D[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Trigger messages go out here even when neither object has a Rigidbody2D,
					// whereas Unity sends them only when at least one of the two has one.
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (!Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
					long key = Key(a, b);
					now.Add(key);
					if (!touching.Contains(key))
					{
						pairs[key] = new[] { a, b };
						entered.Add(pairs[key]);
					}
				}
			}
			foreach (long key in touching)
			{
				if (now.Contains(key)) continue;
				Collider2D[] pair = pairs[key];
				pairs.Remove(key);
				if (pair[0].IsDestroyed || pair[1].IsDestroyed) continue;
				Engine.SendToObject(pair[0].gameObject, "OnTriggerExit2D", pair[1]);
				Engine.SendToObject(pair[1].gameObject, "OnTriggerExit2D", pair[0]);
			}
			touching = now;
			foreach (Collider2D[] pair in entered)
			{
				Engine.SendToObject(pair[0].gameObject, "OnTriggerEnter2D", pair[1]);
				Engine.SendToObject(pair[1].gameObject, "OnTriggerEnter2D", pair[0]);
			}
		}

		internal static void Reset()
		{
			touching.Clear();
			pairs.Clear();
			gravity = new Vector2(0f, -9.81f);
		}
	}
}
