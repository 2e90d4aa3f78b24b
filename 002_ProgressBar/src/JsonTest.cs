/*
 * Logs a sample object serialized by JsonUtility, which writes the public fields as
 * {"level":1,"timeElapsed":47.5,"playerName":"Test Player"}.
 */
using UnityEngine;
public class JsonTest : MonoBehaviour {
    //定义一个类
    [System.Serializable]
    public class MyJsonClass {
        public int level;
        public float timeElapsed;
        public string playerName;
    }

    void Start () {
        //初始化类
        MyJsonClass json = new MyJsonClass();
        json.level = 1;
        json.timeElapsed = 47.5f;
        json.playerName = "Test Player";
        string jsonStr = UnityEngine.JsonUtility.ToJson(json);
        string jsonStr1 = UnityEngine.JsonUtility.ToJson(json);
        Debug.Log("json =- > " + jsonStr);
    }
    void Update () {
	}
}
