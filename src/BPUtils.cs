using UnityEngine;
using System;

public class BPUtils {

	/// <summary>
	/// The one in the scene, or a new copy of the Resources prefab at that path.
	/// </summary>
	public static T FindOrLoadResource<T> (string path) where T : Component {
		T found = UnityEngine.Object.FindObjectOfType<T>();
		if (found != null) {
			return found;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
		go.name = path;
		return go.GetComponent<T>();
	}

	public class DateUtils {

		public const long DayInMiliSeconds = 24L * 60 * 60 * 1000;

		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long DateTimeToMillis (DateTime date) {
			return (long)(date.ToUniversalTime() - epoch).TotalMilliseconds;
		}

		public static long CurrentTimeMilliseconds {
			get {
				return DateTimeToMillis(DateTime.UtcNow);
			}
		}
	}
}
