// Small working replacement for HOTween (Holoville.HOTween): a tween of a transform's position
// along a path of points, linear, looping back and forth (Yoyo) or from the start (Restart).
// Tweens advance with scaled time from one hidden MonoBehaviour kept across scene loads.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal static class CoreNamespace { }
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		internal readonly Vector3[] points;
		internal bool is2D;

		public PlugVector3Path(Vector3[] points)
		{
			this.points = points;
		}

		public PlugVector3Path Is2D(bool is2D)
		{
			this.is2D = is2D;
			return this;
		}

		/// <summary>The point at t (0 to 1) along the path's length.</summary>
		internal Vector3 At(float t)
		{
			float length = 0f;
			for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
			float along = t * length;
			for (int i = 1; i < points.Length; i++)
			{
				float leg = Vector3.Distance(points[i - 1], points[i]);
				if (along <= leg && leg > 0f) return Vector3.Lerp(points[i - 1], points[i], along / leg);
				along -= leg;
			}
			return points[points.Length - 1];
		}
	}
}

namespace Holoville.HOTween.Path
{
	/// <summary>A path drawn in the editor: its points, in world space.</summary>
	public class HOPath : MonoBehaviour
	{
		public Vector3[] Points = new Vector3[0];

		public Holoville.HOTween.Plugins.PlugVector3Path MakePlugVector3Path()
		{
			return new Holoville.HOTween.Plugins.PlugVector3Path(Points);
		}
	}
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Plugins;

	public enum EaseType
	{
		Linear
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public class TweenParms
	{
		internal string property;
		internal PlugVector3Path path;
		internal int loops = 1;
		internal LoopType loopType;

		public TweenParms Prop(string propertyName, PlugVector3Path plugin)
		{
			property = propertyName;
			path = plugin;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}
	}

	public class Tweener
	{
		internal object target;
		internal PropertyInfo property;
		internal TweenParms parms;
		internal float duration;
		internal float elapsed;
		internal bool paused;

		public void Pause()
		{
			paused = true;
		}

		/// <summary>True once it has run all its loops.</summary>
		internal bool Step(float dt)
		{
			Object unityTarget = target as Object;
			if (unityTarget == null) return true;
			if (paused) return false;
			elapsed += dt;
			int leg = duration > 0f ? (int)(elapsed / duration) : int.MaxValue;
			bool done = parms.loops >= 0 && leg >= parms.loops;
			float t = done ? 1f : (elapsed - leg * duration) / duration;
			if (done && parms.loopType == LoopType.Yoyo && parms.loops % 2 == 0) t = 0f;
			else if (parms.loopType == LoopType.Yoyo && leg % 2 == 1 && !done) t = 1f - t;
			property.SetValue(target, parms.path.At(t), null);
			return done;
		}
	}

	public static class HOTween
	{
		static HOTweenComponent runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<HOTweenComponent>();
			}
			Tweener tweener = new Tweener
			{
				target = target,
				property = target.GetType().GetProperty(parms.property),
				parms = parms,
				duration = duration
			};
			runner.tweeners.Add(tweener);
			return tweener;
		}
	}

	/// <summary>The hidden object that advances every tween once a frame.</summary>
	public class HOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tweener> tweeners = new List<Tweener>();

		void Update()
		{
			foreach (Tweener t in tweeners.ToArray())
			{
				if (t.Step(Time.deltaTime)) tweeners.Remove(t);
			}
		}
	}
}
