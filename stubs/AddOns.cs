// Small working replacements of the add-ons that the scripts call: a slider, an object pool and
// a window switcher. Only the members that src/ uses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The slider add-on: holds the value that the power bar shows.
public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

// The pool add-on: the pools by name.
public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool
{
    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    readonly List<Transform> despawned = new List<Transform>();

    // Reuses a despawned instance of the prefab, else instantiates one; places, activates and
    // tells it OnSpawned.
    public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        var instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
        if (instance == null)
        {
            instance = Object.Instantiate(prefab, position, rotation);
            prefabOf[instance] = prefab;
        }
        despawned.Remove(instance);
        instance.position = position;
        instance.rotation = rotation;
        instance.gameObject.SetActive(true);
        instance.gameObject.SendMessage("OnSpawned");
        return instance;
    }

    public void Despawn(Transform instance)
    {
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }
}

// The window switcher add-on, base of UIManager.
public class tk2dUIBaseDemoController : MonoBehaviour
{
    protected void ShowWindow(Transform window) { window.gameObject.SetActive(true); }
    protected void HideWindow(Transform window) { window.gameObject.SetActive(false); }
}
