/*
 * Round-trips a PlayerInfos through JsonUtility as a check: it fills two tasks and two titles,
 * logs the JSON, reads it back and logs how many tasks came out.
 */
using UnityEngine;
using static GameStructs;

public class JsonAnsys : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		PlayerInfos info = new PlayerInfos();
		info.Tasks = new Task[2];
		Task task = new Task();
		task.desc = "111";
		info.Tasks[0] = task;
		// Both slots hold the same Task object; the JSON writes each slot out as its own entry.
		info.Tasks[1] = task;
		Title title = new Title();
		title.desc = "213";
		info.Titles = new Title[2];
		info.Titles[0] = title;
		info.Titles[1] = title;
		string jsondata = JsonUtility.ToJson(info);
		Debug.Log(jsondata);
		PlayerInfos ffs = new PlayerInfos();
		ffs = JsonUtility.FromJson<PlayerInfos>(jsondata);
		Debug.Log(ffs.Tasks.Length);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
