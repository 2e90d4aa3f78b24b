/*
 * Keeps inspector references to a prefab and a position, a list of objects that Clear destroys,
 * and a lookup from time values to slot indices.
 */
using UnityEngine;
using System.Collections.Generic;
using static SanGuoStruct;
using SteamDWDLL;

public class SceneLogin : MonoBehaviour
{
    public GameObject Prefab;
    public Transform Postion;
    public Vector3 postioninit;

    List<GameObject> listobj = new List<GameObject>();
    public SceneLogin()
    {
    }
    void Start()
    {

    }

    void Update()
    {
    }

    void Clear()
    {
        for (int i = 0; i < listobj.Count; i++)
        {
            Destroy(listobj[i]);
        }
    }

    public int GetTime(int time)
    {

        // Nine values map in order to 0 through 8 (7→0, 13→4, 20→8); any other value, such as 9,
        // also returns 0, the same result as 7.
        if (time == 7)
            return 0;
        if (time == 8)
            return 1;
        if (time == 10)
            return 2;
        if (time == 12)
            return 3;
        if (time == 13)
            return 4;
        if (time == 15)
            return 5;
        if (time == 17)
            return 6;
        if (time == 18)
            return 7;
        if (time == 20)
            return 8;
        return 0;
    }
}
