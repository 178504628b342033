// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable).
// A device is not rebuilt: the stand-in activity runs what is posted to its UI thread at once, and
// its window and decor view keep the arguments of the last call of each method, so what the game
// set (flags, system UI visibility, bar colours) can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		readonly Dictionary<string, object[]> lastCalls = new Dictionary<string, object[]>();
		readonly Dictionary<string, AndroidJavaObject> children = new Dictionary<string, AndroidJavaObject>();

		/// <summary>How many actions were posted to the UI thread through runOnUiThread.</summary>
		public int UiThreadRuns { get; private set; }

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread")
			{
				UiThreadRuns++;
				((AndroidJavaRunnable)args[0])();
				return;
			}
			lastCalls[methodName] = args;
		}

		/// <summary>A getter gives the same child object every time (getWindow, getDecorView).</summary>
		public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
		{
			AndroidJavaObject child;
			if (!children.TryGetValue(methodName, out child)) children[methodName] = child = new AndroidJavaObject();
			return (T)child;
		}

		/// <summary>The arguments of the last call of a method, or null when it was never called.</summary>
		public object[] LastCall(string methodName)
		{
			object[] args;
			return lastCalls.TryGetValue(methodName, out args) ? args : null;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, AndroidJavaObject> statics = new Dictionary<string, AndroidJavaObject>();
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		/// <summary>A static field holds one object per class for the whole process (the current activity).</summary>
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			AndroidJavaObject value;
			string key = className + "." + fieldName;
			if (!statics.TryGetValue(key, out value)) statics[key] = value = new AndroidJavaObject();
			return (T)value;
		}
	}
}
