using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List entry with a single Text field.
/// </summary>
public class ScheduleInfoItem : MonoBehaviour {

    public Text text;

	// Use this for initialization
	void Start () {
	
	}
	

}
