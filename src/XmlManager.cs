/*
 * Loads an XML text asset from Resources and logs, for each node element, its title text and the
 * text of every value under its list child. Init and Destroy are empty.
 */
using UnityEngine;
using System.Xml;

public class XmlManager 
{
    public XmlManager()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {

    }

    //解析Xml文档
    public void Read(string _address)
    {

        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops external DTDs and entities from being fetched during parsing.
        doc.XmlResolver = null;
        // Resources.Load takes a path relative to a Resources folder, without the file extension,
        // and the bytes are decoded as UTF-8 before parsing.
        TextAsset textAsset = Resources.Load<TextAsset>(_address);
        doc.LoadXml( System.Text.Encoding.UTF8.GetString(textAsset.bytes));
        XmlNodeList nodeList = doc.GetElementsByTagName("node");
        foreach (XmlElement element in nodeList)
        {
            Debug.Log("node titel : " + element.SelectSingleNode("title").InnerText);

            XmlNodeList  xmlList = element.SelectSingleNode("list").SelectNodes("value");

            if (xmlList != null)
            {
                for (int i = 0; i < xmlList.Count; ++i)
                {
                    Debug.Log("node name : " + xmlList[i].InnerText);
                }
            }
        }
    }
}
