/*
 * Keeps XML files under the persistent data path, seeding them from the streaming assets folder.
 * Load copies the streamed file across on first use, then parses it through LoadXml. Copy fetches
 * the streamed file with WWW and passes its text to Save, which parses it and writes it out.
 * CreateXML writes a new objects/messages/key document when the file is absent, and otherwise logs
 * the keys of the messages element whose id is 5.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System;
using System.Collections.Generic;

public class UniyXmlUtil : MonoBehaviour
{

    public UniyXmlUtil()
    {

    }

	// 加载文件  如果文件在本地  直接加载 如果本地不存在 则从streamingAssetsPath拷贝过来加载
    public XmlDocument Load(string name)
    {
        // The check and the copy join folder and name with no separator, so name needs its own
        // leading one, e.g. "/save.xml"; LoadXml inserts "/" itself.
        if (!File.Exists(Application.persistentDataPath + name)) //persistentDataPath  返回平台相关永久数据存储的文件路径。  
        {
            // File.Copy throws if the streamed source file does not exist.
            File.Copy(Application.streamingAssetsPath + name, Application.persistentDataPath + name);
        }
        return LoadXml(name);
    }
	//从streamingAssetsPath读取文件 保存到本地
    public IEnumerator Copy(string name)
    {
        String sPath = string.Empty;
        //此路径只能读取不可写,jar与plist里的东西都只能用这个方法读取。
        sPath = Application.streamingAssetsPath + name;
        Debug.Log("sPath " + sPath);
        WWW www = new WWW(sPath);
        // yield return www suspends until the download finishes, so the loop body runs once; empty
        // text is logged instead of saved.
        while (!www.isDone)
        {
            yield return www;
            if (null != www)
            {
                string text = www.text;
                if (text == String.Empty || text == string.Empty)
                {
                    Debug.Log("null");
                }
                else
                {
                    Debug.Log("www " + text);
                    Save(name, text);
                }

            }
            else
            {
                Debug.Log("null");
            }
        }
    }
	//创建 xml 文件 例如 save.xml
	public void Save(string name, string value)
    {
        StringReader fileText = new StringReader(value);
        // Only a leading byte order mark (www.text may keep it) is skipped: XML read from a string
        // does not accept it.
        if (fileText.Peek() == 0xFEFF)
        {
            fileText.Read();
        }
        // Parsing before the file is written means malformed text throws here and leaves the old
        // file untouched.
        XmlReader xmlReader = XmlReader.Create(fileText);

        string path = Application.persistentDataPath + name;
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops Load from fetching external resources such as referenced DTDs.
        doc.XmlResolver = null;
        // The document is read through xmlReader, which has already buffered the text.
        doc.Load(xmlReader);
        // Save overwrites any existing file at this path.
        doc.Save(path);
        Debug.Log("create ok");
    }
	//加载xml 文件
    private XmlDocument LoadXml(string name)
    {
        Debug.Log("LoadXml ");
        string dataPath = Application.persistentDataPath;
        string aa = Application.persistentDataPath;
        dataPath = Application.persistentDataPath + "/";

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(dataPath + name);
        // The root must be named objects; otherwise SelectSingleNode returns null and reading
        // ChildNodes throws.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;
        // Each child must be an element, since foreach casts every node to XmlElement and throws
        // on text or comment nodes.
        foreach (XmlElement xl1 in nodeList)
        {
            foreach (XmlElement xl2 in xl1.ChildNodes)
            {
                for (int n = 0; n < xl2.Attributes.Count; n++)
                {
                }
            }
        }
        return xmlDoc;
    }
	//创建xml文件 已存在则读取内容的案例
	public void CreateXML(List<string> list,string xmlpath)
    {
        string path = Application.streamingAssetsPath + "/"+xmlpath;
        if (!File.Exists(path))
        {
            //创建xml文档///
            XmlDocument xdoc = new XmlDocument();
            //创建Document声明节点///
            XmlDeclaration xmldecl = xdoc.CreateXmlDeclaration("1.0", "utf-8", null);
            //创建根节点“objects”
            XmlElement objects = xdoc.CreateElement("objects");
            //创建对象节点(元素节点)
            XmlElement object1 = xdoc.CreateElement("messages");
            //设置元素节点对应的 属性
            object1.SetAttribute("id", "1");//ID
            //创建key子节点
            for (int i = 0; i < list.Count; i++)
            {
                XmlElement ele1 = xdoc.CreateElement("key");
                object1.AppendChild(ele1);
                ele1.SetAttribute("name", list[i]);
                ele1.SetAttribute("locked", "0");//创建元素下的属性
            }
            objects.AppendChild(object1);
            // The declaration goes in before the root because XML allows it only as the first
            // node.
            xdoc.AppendChild(xmldecl);
            xdoc.AppendChild(objects);
            xdoc.Save(path);
        }else
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;
            foreach (XmlElement xl1 in nodeList)
            {
                 // A file made by the branch above holds only id 1, so this logs nothing for it
                 // unless the file is edited.
                 if (xl1.GetAttribute("id")=="5")
                 {
                      foreach (XmlElement xl2 in xl1.ChildNodes)
                      {
                          Debug.Log(xl2.GetAttribute("name")+xl2.GetAttribute("locked"));
                      }
                 }
            }
            xmlDoc.Save(path);
        }
    }


}
