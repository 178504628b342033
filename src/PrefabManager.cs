using UnityEngine;
using System.Collections.Generic;

public class PrefabManager : MonoBehaviour
{
    private static PrefabManager mInstance = null;

    /// <summary>
    /// Static, so entries persist across scene loads. A different Transform with a name already
    /// stored replaces it.
    /// </summary>
    public static Dictionary<string, Transform> Prefabs = new Dictionary<string, Transform>();

    public static PrefabManager Instance {
        get
        {
            // Searches the scene on every access. The result is not reused.
            mInstance = FindObjectOfType<PrefabManager>();
            return mInstance;
        }
    }

    public Transform[] prefabReferences;

    void Awake()
    {
        foreach (Transform t in prefabReferences)
        {
            if (!Prefabs.ContainsValue(t))
            {
                Prefabs[t.name] = t;
            }
        }
    }
}
