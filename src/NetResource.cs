/*
 * Downloads the resource list and then each asset bundle it names, retrying every failed request
 * after one second, and afterwards tells the login scene to continue. Later asset lookups search
 * the loaded bundles by name, in download order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 网络资源: 按资源列表下载资源包, 预设和图片从下载的包里取
/// </summary>
public class NetResource
{
    /// <summary>
    /// 资源列表, 放在资源目录下
    /// </summary>
    private const string RES_LIST = "resources.xml";

    private List<AssetBundle> bundleList = new List<AssetBundle>();

    public void LoadNetResource()
    {
        Main.monoTool.StartCoroutine(_loadNetResource());
    }

    private IEnumerator _loadNetResource()
    {
        WWW www = new WWW(DefLoading.WEB_RES_ADDRESS + RES_LIST);
        yield return www;
        // Loops until the list downloads. There is no retry limit.
        while (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield return new WaitForSeconds(1f);
            www = new WWW(DefLoading.WEB_RES_ADDRESS + RES_LIST);
            yield return www;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(www.text);
        XmlNodeList items = doc.GetElementsByTagName("item");
        bundleList.Clear();
        // i advances only on success, so a failed bundle is requested again after a one-second
        // pause instead of being skipped.
        for (int i = 0; i < items.Count;)
        {
            string name = ((XmlElement)items[i]).GetAttribute("name");
            www = new WWW(DefLoading.WEB_RES_ADDRESS + name);
            // Progress is reported before each download starts, so with 4 bundles it reads 0,
            // 0.25, 0.5 and 0.75.
            Main.scene.login.SetLoadProgress(i * 1f / items.Count, www, items.Count, true);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                bundleList.Add(www.assetBundle);
                i++;
                Debug.Log("资源下载 " + name + " " + i + "/" + items.Count);
            }
            else
            {
                Debug.Log(www.error);
                yield return new WaitForSeconds(1f);
            }
        }
        Main.scene.login.PackOver();
        Main.monoTool.SetFontStyle();
        Main.scene.login.HideSliderLoadProgress();
        Main.scene.login.ConnectServer();
    }

    /// <summary>
    /// 预设, 没有下载时为null
    /// </summary>
    public GameObject GetPrefab(string name)
    {
        return _loadAsset<GameObject>(name);
    }

    public Texture GetImageFromAB(string name)
    {
        return _loadAsset<Texture>(name);
    }

    public Texture GetImageFromAB(int id)
    {
        return GetImageFromAB(id.ToString());
    }

    /// <summary>
    /// Returns the first match in download order, so a name present in two bundles resolves to the
    /// earlier one. Returns null when no bundle has it.
    /// </summary>
    private T _loadAsset<T>(string name) where T : Object
    {
        foreach (AssetBundle bundle in bundleList)
        {
            T asset = bundle.LoadAsset<T>(name);
            if (asset != null)
            {
                return asset;
            }
        }
        return null;
    }
}
