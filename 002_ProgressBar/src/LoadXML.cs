/*
 * On Start, reads two Resources text assets and only logs their contents: "item" as
 * semicolon-separated rows and "task" as XML records. Nothing is stored or returned.
 */
using UnityEngine;
using System.Xml;
using System.Text;
using DG.Tweening;

public class LoadXML : MonoBehaviour {


    // Use this for initialization
    void Start () {
        LoadCSV();
        LoadXMLWin();
	}
    /// <summary>
    /// 解析CSV文件
    /// 相同列，相同行，由固定格式字符分割
    /// \r为分行符    ;为分列符
    /// </summary>
    void LoadCSV()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("item");

        // Rows are split on the carriage return alone. A file with \r\n endings leaves a leading
        // \n on every row after the first, and a trailing line break yields one empty row.
        string[] lineArray = textAsset.text.Split("\r"[0]);

        for (int i = 0; i < lineArray.Length; ++i)
        {
            string[] colArray = lineArray[i].Split(";"[0]);
                for (int j = 0; j < colArray.Length; ++j)
            {
                Debug.Log(colArray[j]);
            }
        }
    }

    void LoadXMLWin()
    {
        string fileName = "data3.xml";
        string xmlPath = Application.persistentDataPath + "/";
        string apkPath = Application.streamingAssetsPath + "/";
        xmlPath = Application.streamingAssetsPath + "/";
        /*创建XmlDocument对象*/

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external resources such as DTDs referenced
        // by the text.
        xmlDoc.XmlResolver = null;

        xmlDoc.LoadXml(Encoding.UTF8.GetString(((TextAsset)Resources.Load("task")).bytes));
        // A RECORDS root is required. Each child and grandchild must be an element, because both
        // loops cast every node to XmlElement.
        XmlNodeList all = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
        foreach (XmlElement element in all)
        {
            Debug.Log(element.InnerText);
            foreach (XmlElement e in element.ChildNodes)
            {
                Debug.Log(e.Name);
            }
        }
    }
    // Update is called once per frame
    void Update ()
    {
    }
}
