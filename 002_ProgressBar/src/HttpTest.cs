/*
 * Debug screen with two immediate-mode buttons. The first posts to_user_id and from_user_id as a
 * form to a host taken from DataNet's loginIP and port, then logs the reply.
 */
using UnityEngine;
using System.Collections;

public class HttpTest : MonoBehaviour {
    public int ID;
    public int fromid;
    public int port;
    // Use this for initialization
    void Start () {
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(140, 40, 100, 40), "WeaponShow"))
        {
            StartCoroutine(check());

        }
        if (GUI.Button(new Rect(140, 80, 100, 40), "WeaponHide"))
        {

        }
    }

    IEnumerator check()
    {
       

        Debug.Log("CheckLogin");
        string url = "http://" + new DataNet().loginIP + ":" + port + "/send_mail/houtai/qwdqwdqwdqwd";
        WWWForm form = new WWWForm();
        form.AddField("to_user_id", ID);
        form.AddField("from_user_id", fromid);
        WWW getData = new WWW(url, form);
        yield return getData;
        // An error is dropped silently; only a successful reply's text is logged.
        if (getData.error != null)
        {
        }
        else
        {
            Debug.Log(getData.text);
        }



    }


}
