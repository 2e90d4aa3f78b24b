/*
 * Lazily created singleton that reuses GameObjects grouped by name. GetObj returns a pooled
 * instance, reactivated, when one exists. Otherwise it instantiates a prefab that is loaded from
 * Resources under Prefab/ once and then cached. RecycleObj deactivates an object and files it
 * under its current name for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool  {
    //池子 对象名字和机器人列表
    private Dictionary<string, List<GameObject>> pool;

    private Dictionary<string, GameObject> prefabs;

    private static ObjectPool instance;

    private ObjectPool()
    {
        pool = new Dictionary<string, List<GameObject>>();
        prefabs = new Dictionary<string, GameObject>();
    }
    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }
    public GameObject GetObj(string objName)
    {
        GameObject obj = null;
        if(pool.ContainsKey(objName)&& pool[objName].Count > 0)
        {
            obj = pool[objName][0];
            obj.SetActive(true);
            pool[objName].Remove(obj);
            return obj;
        }
        GameObject prefabObj = null;
        if (prefabs.ContainsKey(objName))
        {
            prefabObj = prefabs[objName];
        }
        else
        {
            prefabObj = Resources.Load<GameObject>("Prefab/" + objName);
            prefabs.Add(objName, prefabObj);
        }
       
        obj = GameObject.Instantiate<GameObject>(prefabObj);
        // Instantiate gives the copy a "(Clone)" suffix. Resetting the name makes RecycleObj file
        // it under the same key that GetObj looks up.
        obj.name = objName;
        return obj;
    }
    public void RecycleObj(GameObject obj)
    {
        // Pooling is keyed by the current name, so renaming an object before recycling sends it to
        // a different list.
        obj.SetActive(false);
        if(pool.ContainsKey(obj.name))
        {
            pool[obj.name].Add(obj);
        }
        else
        {
            pool.Add(obj.name, new List<GameObject>() { obj });
        }
    }
}
