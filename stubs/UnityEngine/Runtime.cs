// Stand-in for the Unity engine's runtime services: Time, Input (the host sets what is held),
// PlayerPrefs (in memory for the process), Application, Screen, Resources (the assets the host
// registered), Debug, the coroutine yield instructions, and WWW/WWWForm (file:// and http://).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None,
		Space,
		Escape,
		Return,
		A,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		/// <summary>The host holds or lets go of a key; it stays held until released.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else held.Remove(key);
		}

		/// <summary>The host's fingers for the coming frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			current = touches;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldLastFrame.Contains(key); }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			heldLastFrame.Clear();
			current = new Touch[0];
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }

		/// <summary>Set by the host: the device's network.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>What the game opened and whether it asked to quit, for the host to read.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested { get; private set; }

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Engine.Print("[url] " + url);
		}

		public static void Quit()
		{
			QuitRequested = true;
			Engine.Print("[quit]");
		}

		internal static void Reset()
		{
			loadedLevelName = null;
			OpenedURLs.Clear();
			QuitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields with fixed sizes that any code may assign, whereas Unity reports
		/// the display's size through read-only properties.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen = true;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host registers the assets of the project's Resources folders by path.</summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>Sounds are blank placeholder clips named after their path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (asset is T) return (T)asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
			// The clip is named with the whole path given, while a Unity asset takes the name of
			// its file alone.
			if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = path };
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents) { binaryData[fieldName] = contents; }
	}

	/// <summary>Downloads a file:// (read at once) or http:// URL; a coroutine may yield it until isDone.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try
				{
					// A relative path is read from the program's folder.
					download = Task.FromResult(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, url.Substring(7))));
				}
				catch (Exception e)
				{
					download = Task.FromException<byte[]>(e);
				}
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				// Unity's WWW does not consult internetReachability, but here NotReachable makes
				// every download that is not a file fail with this message.
				download = Task.FromException<byte[]>(new IOException("Could not resolve host: no network"));
			}
			else
			{
				download = client.GetByteArrayAsync(url);
			}
		}

		public bool isDone { get { return download.IsCompleted; } }

		public string error
		{
			get
			{
				if (!download.IsFaulted) return null;
				Exception e = download.Exception.InnerException ?? download.Exception;
				return e.Message;
			}
		}

		public byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		/// <summary>
		/// Nothing is stopped or freed here and the download task runs on, unlike Unity, whose
		/// Dispose aborts the request.
		/// </summary>
		public void Dispose() { }
	}
}
