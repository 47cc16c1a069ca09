// Stand-ins for the outside scripts that src/ uses: SimplePool (an object pool), Easing
// (Sinusoidal.InOut), the audio package's namespace (DarkTonic.MasterAudio) and AdMander, the ad
// service, which shows no ad. Written from their callers here, not the makers' code.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> Free = new Dictionary<GameObject, Stack<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> PrefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>Reuses a despawned copy of the prefab, or makes one.</summary>
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Stack<GameObject> free;
        if (Free.TryGetValue(prefab, out free))
        {
            while (free.Count > 0)
            {
                GameObject reused = free.Pop();
                if (reused == null) continue;
                reused.transform.position = position;
                reused.transform.rotation = rotation;
                reused.SetActive(true);
                return reused;
            }
        }
        GameObject made = UnityEngine.Object.Instantiate(prefab, position, rotation);
        PrefabOf[made] = prefab;
        return made;
    }

    /// <summary>Deactivates the copy back into its pool.</summary>
    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
        GameObject prefab;
        if (!PrefabOf.TryGetValue(obj, out prefab))
        {
            UnityEngine.Object.Destroy(obj);
            return;
        }
        if (!Free.ContainsKey(prefab)) Free[prefab] = new Stack<GameObject>();
        Free[prefab].Push(obj);
    }

    internal static void Clear()
    {
        Free.Clear();
        PrefabOf.Clear();
    }
}

public static class Easing
{
    public static class Sinusoidal
    {
        public static float InOut(float k)
        {
            return 0.5f * (1f - (float)Math.Cos(Math.PI * k));
        }
    }
}

namespace DarkTonic.MasterAudio
{
    // Imported by src/ but nothing of it is called: this keeps the namespace.
    internal static class Namespace
    {
    }
}

/// <summary>The ad service: no ad is shown; a rewarded video reports its reward at once.</summary>
public class AdMander
{
    public static readonly AdMander Instance = new AdMander();

    public void BtnClick(string place)
    {
        Debug.Log("AdMander: no ad at " + place);
    }

    /// <summary>
    /// "objectName,method,placement": the video is watched to its end at once, so the active object
    /// named objectName gets OnRewardReceived(placement), then method as the video closes.
    /// </summary>
    public void ShowReward(string request)
    {
        string[] parts = request.Split(',');
        Debug.Log("AdMander: rewarded video " + request);
        GameObject target = GameObject.Find(parts[0]);
        if (target == null) return;
        target.SendMessage("OnRewardReceived", parts[2]);
        target.SendMessage(parts[1]);
    }
}
