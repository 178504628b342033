/*
 * Singleton around a GoogleAnalyticsV3 component; it starts the analytics session in Start and
 * disposes it when destroyed. Instance first searches the scene, then instantiates the GAv3 prefab
 * from Resources, active and kept across scene loads. Both ReportEvent overloads log with an empty
 * label and value 0.
 */
using UnityEngine;

public class GoogleAnalyticManager : MonoBehaviour {
		
		public ScreenTrack screen;
		public GoogleAnalyticsV3 googleAnalytic;

		private static GoogleAnalyticManager instance = null;
		public static GoogleAnalyticManager Instance {
			get{
				if(instance == null)
				{
					instance = FindObjectOfType<GoogleAnalyticManager>();
				}
				if(instance==null)
				{
					instance = LoadPrefab<GoogleAnalyticManager>("GAv3",true, true);
				}
				return instance;
			}
		}

		public void Init()
		{
			
		}
		public void ReportEvent(string events,string message)
		{
			googleAnalytic.LogEvent(events,message, string.Empty,0);
		}
		public void ReportEvent(EventCategory eventType,string message)
		{
			googleAnalytic.LogEvent(eventType.ToString(),message, string.Empty,0);
		}

		static T LoadPrefab<T>(string path, bool setActive, bool dontDetroyOnLoad) where T : MonoBehaviour
		{
			GameObject go = (GameObject) GameObject.Instantiate(Resources.Load(path));
			// The object is named after the last path segment; for example, UI/GAv3 gives GAv3.
			string[] names = path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
			go.name = names[names.Length -1];
			if(dontDetroyOnLoad) DontDestroyOnLoad(go);
			T component = go.GetComponent<T>();
			go.SetActive(setActive);
			return component;
		}
		void Start () {
			googleAnalytic.StartSession();		
		}

		public void OnDestroy(){
			
			googleAnalytic.Dispose();	
		}
}
