// Small working replacement for DOTween (DG.Tweening): tweens of transforms and values, and
// sequences of tweens, intervals and callbacks, with ease, loops, ids and completion callbacks.
// They advance with scaled time from one hidden MonoBehaviour kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);

	/// <summary>
	/// Only five eases exist in this stub, while DOTween defines many more.
	/// </summary>
	public enum Ease
	{
		OutQuad,
		Linear,
		InCirc,
		InOutBounce,
		InOutElastic
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		WorldAxisAdd,
		LocalAxisAdd
	}

	public class Tween
	{
		internal object id;
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool killed;
		internal bool paused;
		internal bool inSequence;
		float elapsed;
		float total;
		int loopsDone;

		/// <summary>Advances by dt; true once the tween has completed all its loops or was killed.</summary>
		internal bool Step(float dt)
		{
			total += dt;
			elapsed += dt;
			while (true)
			{
				if (elapsed < duration)
				{
					Apply(elapsed);
					return killed;
				}
				Apply(duration);
				if (killed) return true;
				loopsDone++;
				if (loops >= 0 && loopsDone >= loops) break;
				elapsed -= duration;
				Rewind();
				if (duration <= 0f) return false;
			}
			if (onComplete != null) DOTween.Run(onComplete);
			return true;
		}

		internal float Total { get { return total; } }

		internal void Restart()
		{
			elapsed = total = 0f;
			loopsDone = 0;
		}

		internal virtual void Apply(float time) { }
		internal virtual void Rewind() { }
	}

	/// <summary>Moves a value from where it is when the tween starts to its end value.</summary>
	internal sealed class ValueTween<T> : Tween
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T end;
		T start;
		bool started;

		internal ValueTween(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Apply(float time)
		{
			UnityEngine.Object unityTarget = target as UnityEngine.Object;
			if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
			{
				killed = true;
				return;
			}
			if (!started)
			{
				start = getter();
				started = true;
			}
			setter(lerp(start, end, DOTween.Evaluate(ease, duration > 0f ? time / duration : 1f)));
		}

		internal override void Rewind()
		{
			if (started) setter(start);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<float> at = new List<float>();
		readonly List<Tween> tweens = new List<Tween>();
		readonly List<TweenCallback> callbacks = new List<TweenCallback>();
		float position;
		int next;

		void Add(Tween tween, TweenCallback callback, float length)
		{
			at.Add(duration);
			tweens.Add(tween);
			callbacks.Add(callback);
			duration += length;
		}

		public Sequence Append(Tween tween)
		{
			tween.inSequence = true;
			Add(tween, null, tween.duration * Math.Max(1, tween.loops));
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			Add(null, null, interval);
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			Add(null, callback, 0f);
			return this;
		}

		internal override void Apply(float time)
		{
			position = time;
			while (next < at.Count && at[next] <= position && !killed)
			{
				int i = next;
				if (callbacks[i] != null)
				{
					next++;
					DOTween.Run(callbacks[i]);
					continue;
				}
				if (tweens[i] != null)
				{
					// At the sequence's end every tween in it finishes, whatever the rounding.
					bool last = position >= duration;
					bool finished = tweens[i].Step(last ? float.MaxValue / 4 : position - at[i] - tweens[i].Total);
					if (!finished) return;
				}
				next++;
			}
		}

		internal override void Rewind()
		{
			next = 0;
			foreach (Tween t in tweens)
			{
				if (t != null) t.Restart();
			}
		}
	}

	public static class DOTween
	{
		static DOTweenComponent runner;

		internal static void Add(Tween tween)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			runner.tweens.Add(tween);
		}

		internal static void Run(TweenCallback callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Engine.Exceptions.Add(e);
				Debug.LogWarning("DOTween callback: " + e);
			}
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			Add(s);
			return s;
		}

		internal static Tween Add<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			Tween t = new ValueTween<T>(getter, setter, end, duration, lerp) { target = target };
			Add(t);
			return t;
		}

		internal static float Lerp(float a, float b, float k)
		{
			return a + (b - a) * k;
		}

		public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(null, getter, setter, endValue, duration, Color.Lerp);
		}


		static bool Matches(Tween t, object targetOrId)
		{
			return Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId);
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			if (runner == null) return 0;
			int count = 0;
			foreach (Tween t in runner.tweens.ToArray())
			{
				if (t.killed || !Matches(t, targetOrId)) continue;
				count++;
				// Completing here only calls onComplete and does not apply the tween's end value.
				// DOTween's Kill with complete set first jumps the tween to its end.
				if (complete && t.onComplete != null) Run(t.onComplete);
				t.killed = true;
			}
			return count;
		}

		public static int Pause(object targetOrId)
		{
			if (runner == null) return 0;
			int count = 0;
			foreach (Tween t in runner.tweens)
			{
				if (Matches(t, targetOrId))
				{
					t.paused = true;
					count++;
				}
			}
			return count;
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InCirc:
					return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.InOutBounce:
					return t < 0.5f ? (1f - Bounce(1f - 2f * t)) * 0.5f : (1f + Bounce(2f * t - 1f)) * 0.5f;
				case Ease.InOutElastic:
					if (t <= 0f || t >= 1f) return t;
					double c = 2 * Math.PI / 4.5;
					return t < 0.5f
						? (float)(-(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2)
						: (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c) / 2 + 1);
				default:
					return t * (2f - t);
			}
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		}
	}

	/// <summary>The hidden object that advances every tween once a frame.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.inSequence || t.killed || t.paused) continue;
				if (t.Step(Time.deltaTime)) t.killed = true;
			}
			tweens.RemoveAll(t => t.killed || t.inSequence);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
		}

		public static Tween DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z),
				endValue, duration, DOTween.Lerp);
		}

		public static Tween DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z),
				endValue, duration, DOTween.Lerp);
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z),
				endValue, duration, DOTween.Lerp);
		}

		/// <summary>Turns through the Euler angles given, beyond 360 degrees when the mode asks.</summary>
		public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			// The mode is ignored: eulerAngles are lerped component by component, so every mode
			// takes the same path. Going from 350 to 10 degrees on one axis turns back through 340
			// degrees. In DOTween, Fast takes the shortest turn and FastBeyond360 may pass 360.
			return DOTween.Add(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, Vector3.Lerp);
		}
	}
}
