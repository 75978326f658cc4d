// Stand-in for Lucid Sight's LSPool object pool (outside package, written from its callers in src/).
using System.Collections.Generic;
using UnityEngine;

public class LSPool : MonoBehaviour
{
    public static LSPool instance;

    // Despawned copies waiting for reuse, per prefab; each spawned copy knows its list.
    private Dictionary<Transform, List<Transform>> m_Free = new Dictionary<Transform, List<Transform>>();
    private Dictionary<Transform, List<Transform>> m_Home = new Dictionary<Transform, List<Transform>>();
    private List<Transform> m_FreeAudio = new List<Transform>();

    void Awake()
    {
        instance = this;
    }

    public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        List<Transform> free;
        if (!m_Free.TryGetValue(prefab, out free))
            m_Free[prefab] = free = new List<Transform>();
        Transform t = Take(free);
        if (t == null)
        {
            t = Instantiate(prefab, position, rotation);
            m_Home[t] = free;
        }
        return Place(t, position, rotation, parent);
    }

    public void Despawn(Transform t)
    {
        if (!t.gameObject.activeSelf)
            return;
        t.gameObject.SetActive(false);
        m_Home[t].Add(t);
    }

    public AudioSource SpawnAudio(AudioClip clip, Vector3 position, Transform parent = null, float pitch = 1f, float volume = 1f)
    {
        Transform t = Take(m_FreeAudio);
        if (t == null)
        {
            GameObject go = new GameObject("LSPoolAudio");
            go.AddComponent<AudioSource>().playOnAwake = false;
            go.AddComponent<AutoAudioDeath>();
            t = go.transform;
            m_Home[t] = m_FreeAudio;
        }
        Place(t, position, Quaternion.identity, parent);
        AudioSource src = t.GetComponent<AudioSource>();
        src.clip = clip;
        src.pitch = pitch;
        src.volume = volume;
        src.Play();
        return src;
    }

    // Copies destroyed with their scene are skipped.
    private static Transform Take(List<Transform> free)
    {
        while (free.Count > 0)
        {
            Transform t = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            if (t != null)
                return t;
        }
        return null;
    }

    private static Transform Place(Transform t, Vector3 position, Quaternion rotation, Transform parent)
    {
        t.parent = parent;
        t.position = position;
        t.rotation = rotation;
        t.gameObject.SetActive(true);
        t.gameObject.SendMessage("OnSpawned");
        return t;
    }
}
