/*
 * Every two seconds, raises a counter by 10 modulo 100 and pushes it to every radial and bar
 * progress component. Two buttons pick which handler a third test button runs.
 */
using ProgressBar;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ButtonTest : MonoBehaviour {
    public Button button1;
    public Button button2;
    public Button buttonTest;
    public ProgressRadialBehaviour[] radial;
    public ProgressBarBehaviour[] bar;
    int count;

    // Use this for initialization
    void Start () {
        InvokeRepeating("AddTime", 0, 2f);
        button1.onClick.AddListener( ()=> { button1Click(button1.gameObject); });
        button2.onClick.AddListener(() => { button2Click(button2.gameObject); });
    }

    void button1Click(GameObject go)
    {
        // Removing the listeners first leaves exactly one handler on the test button, however
        // often the selector buttons are clicked.
        buttonTest.onClick.RemoveAllListeners();
        buttonTest.onClick.AddListener(() => { buttonTestClick1(buttonTest.gameObject); });
    }

    void button2Click(GameObject go)
    {
        buttonTest.onClick.RemoveAllListeners();
        buttonTest.onClick.AddListener(() => { buttonTestClick2(buttonTest.gameObject); });
    }

    public void AddTime()
    {
        // The counter runs 80 → 90 → 0, so values cycle 10, 20 … 90, 0 and never reach 100.
        count += 10;
        count = count % 100;
        foreach (var p in radial)
        {
            p.Value = count;
        }

        foreach (var p in bar)
        {
            p.Value = count;
        }
    }

    void buttonTestClick1(GameObject go)
    {
        Debug.Log("test1");
    }


    void buttonTestClick2(GameObject go)
    {
        byte[] k = Encoding.Default.GetBytes(name);
    }


    // Update is called once per frame
    void Update () {
		
	}
}
