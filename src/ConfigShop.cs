/*
 * Loads shop, charge, VIP item and charge reward tables from XML documents into private lists,
 * then answers lookups against them. Loading is driven by name through SetConfig, which calls one
 * of the public Set methods by reflection. Each Set method rebuilds its list from every "item"
 * element and resolves text indices through Main.config.language, so the language config must be
 * loaded first. The query methods read those lists and need the matching Set method to have run
 * before them. The only exception is GetVipItemList, which creates an empty list if none exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

/// <summary>
/// XML配置 Shop表
/// </summary>
public class ConfigShop
{
    /// <summary>
    /// Shop box entries filled by SetShopData and searched by GetDataById.
    /// </summary>
    private List<DefShop.ShopData> shopDataList;//数据列表  
    /// <summary>
    /// Charge entries filled by SetChargeData; every charge query reads this list and fails if it
    /// is still null.
    /// </summary>
    private List<DefShop.ShopChargeData> shopChargeData;//充值数据列表
    private List<DefShop.VipItemData> shopChargeItemData;
    private List<DefShop.ShopChargeRewardData> shopChargeRewardData;

    /// <summary>
    /// Init is empty, so a new instance holds null lists until the Set methods are called.
    /// </summary>
    public ConfigShop()
    {
        Init();
    }

    void Init()
    {

    }

    /// <summary>
    /// 当游戏退出时调用
    /// </summary>
    public void Destroy()
    {

    }

    /// <summary>
    /// Looks up a public method by name only, so an unknown name does nothing. _data must match
    /// that method's parameters, which for the Set methods is one XmlDocument. An overloaded name
    /// makes GetMethod throw an ambiguity error.
    /// </summary>
    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo method = this.GetType().GetMethod(_fun);
        if (method != null)
        {
            method.Invoke(this, _data);
        }
    }

    /// <summary>
    /// 设置商店数据
    /// </summary>
    /// <param name="xmlDoc"></param>
    public void SetShopData(XmlDocument xmlDoc)
    {
        // The list is replaced before the null check, so a null document leaves an empty list
        // rather than the old data.
        shopDataList = new List<DefShop.ShopData>();

        ConfigLanguage language = Main.config.language;

        if (xmlDoc != null)
        {
            int languageIndex;
            // GetElementsByTagName matches "item" elements at any depth, not only direct children.
            XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement xe in xNodeList)
            {
                DefShop.ShopData shopData = new DefShop.ShopData();
                // A missing attribute gives an empty string, which int.Parse rejects. One
                // malformed row therefore aborts the load partway, leaving only the rows added
                // before it.
                shopData.boxId = int.Parse(xe.GetAttribute("index"));

                // The des, name and desSpeicial attributes are indices into the language table,
                // not the text itself.
                languageIndex = int.Parse(xe.GetAttribute("des"));
                shopData.boxContent = language.GetInfoByIndex(languageIndex);
                languageIndex = int.Parse(xe.GetAttribute("name"));
                shopData.boxName = language.GetInfoByIndex(languageIndex);

                shopData.boxPrice = int.Parse(xe.GetAttribute("price"));
                shopData.boxSprName = xe.GetAttribute("image");
                shopData.itemID = int.Parse(xe.GetAttribute("itemID"));

                languageIndex = int.Parse(xe.GetAttribute("desSpeicial"));
                shopData.boxContentSpecial = language.GetInfoByIndex(languageIndex);

                shopDataList.Add(shopData);
            }
        }
    }

    /// <summary>
    /// 设置充值数据
    /// </summary>
    /// <param name="xmlDoc"></param>
    public void SetChargeData(XmlDocument xmlDoc)
    {
        shopChargeData = new List<DefShop.ShopChargeData>();

        ConfigLanguage language = Main.config.language;

        if (xmlDoc != null)
        {
            XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement xe in xNodeList)
            {
                DefShop.ShopChargeData scd = new DefShop.ShopChargeData();
                scd.chargeId = int.Parse(xe.GetAttribute("ID"));
                scd.goldCount = int.Parse(xe.GetAttribute("gold"));
                scd.type = int.Parse(xe.GetAttribute("type"));
                scd.addGoldCount = int.Parse(xe.GetAttribute("first"));
                scd.price = int.Parse(xe.GetAttribute("price0"));
                
                // float.Parse follows the current culture, so the decimal separator in the XML
                // must match it.
                scd.priceNT = float.Parse(xe.GetAttribute("price3"));

                scd.payId = xe.GetAttribute("pay_ID");
                scd.ItemId = int.Parse(xe.GetAttribute("itemID"));
                scd.ItemCount = int.Parse(xe.GetAttribute("num"));
                
                int languageIndex = int.Parse(xe.GetAttribute("name"));
                scd.title = language.GetInfoByIndex(languageIndex);
                
                shopChargeData.Add(scd);
            }
        }
    }

    /// <summary>
    /// 获取充值项
    /// </summary>
    /// <returns></returns>
    public List<DefShop.ShopChargeData> GetChargeGoldItem()
    {
        List<DefShop.ShopChargeData> list = new List<DefShop.ShopChargeData>();
        for (int i = 0; i < shopChargeData.Count; i++)
        {
            if (shopChargeData[i].type != (int)DefShop.ProductType.CHARGE_GOLD
                && shopChargeData[i].type != (int)DefShop.ProductType.CHARGE_GOLD_MONTH)
            {
                continue;
            }
            list.Add(shopChargeData[i]);
        }

        return list;
    }

    /// <summary>
    /// 获取充值项字符串
    /// </summary>
    /// <returns></returns>
    public string GetChargeDataStr()
    {
        // Builds entries of the form "payId:price" joined by "|", with the NT$ price for
        // traditional Chinese and the ¥ price otherwise.
        string str = string.Empty;
        for (int i = 0, max = shopChargeData.Count; i < max; i++)
        {
            string s = string.Empty;
            if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL)
            {
                s = string.Format("{0}:NT${1}", shopChargeData[i].payId, shopChargeData[i].priceNT);
            }
            else
            {
                s = string.Format("{0}:￥{1}", shopChargeData[i].payId, shopChargeData[i].price);
            }

            // Every entry except the last one read gets a trailing "|".
            if (i != (max - 1))
            {
                s += "|";
            }
            // Skips an entry already present as a substring, which drops repeated pay IDs. For
            // example, rows A:6, B:30, A:6 give "A:￥6|" and then "B:￥30|". The final "A:￥6" is
            // skipped because it is found, and the trailing "|" is trimmed afterwards.
            if (!str.Contains(s))
            {
                str += s;
            }
        }
        // The trim is needed when the last row is skipped as a duplicate, since the kept text then
        // ends in "|".
        if (str.EndsWith("|"))
        {
            str = str.Substring(0, str.Length - 1);
        }
        return str;
    }

    /// <summary>
    /// 设置VIP道具数据
    /// </summary>
    /// <param name="xmlDoc"></param>
    public void SetChargeItemData(XmlDocument xmlDoc)
    {
        // desID is resolved through the language table in the same way as SetShopData.
        shopChargeItemData = new List<DefShop.VipItemData>();

        if (xmlDoc != null)
        {
            XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement xe in xNodeList)
            {
                DefShop.VipItemData id = new DefShop.VipItemData();
                id.itemId = int.Parse(xe.GetAttribute("ID"));
                id.itemIcon = xe.GetAttribute("icon");

                int desId = int.Parse(xe.GetAttribute("desID"));
                id.itemDes = Main.config.language.GetInfoByIndex(desId);
                
                shopChargeItemData.Add(id);
            }
        }
    }

    /// <summary>
    /// 设置充值奖励
    /// </summary>
    /// <param name="xmlDoc"></param>
    public void SetChargeRewardData(XmlDocument xmlDoc)
    {
        shopChargeRewardData = new List<DefShop.ShopChargeRewardData>();

        if (xmlDoc != null)
        {
            XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement xe in xNodeList)
            {
                DefShop.ShopChargeRewardData data = new DefShop.ShopChargeRewardData();

                // key is the VIP item this reward belongs to, and needNum is how many of it are
                // required before itemNum of itemID are given.
                data.itemId = int.Parse(xe.GetAttribute("key"));
                data.needNum = int.Parse(xe.GetAttribute("needNum"));
                data.getObjId = int.Parse(xe.GetAttribute("itemID"));
                data.getObjCount = int.Parse(xe.GetAttribute("itemNum"));

                shopChargeRewardData.Add(data);
            }
        }
    }

    /// <summary>
    /// 充值奖励详细
    /// </summary>
    /// <returns></returns>
    public List<DefShop.ShopChargeRewardData> GetChargeRewardList()
    {
        // Returns the stored list itself, so callers share it. It is null until
        // SetChargeRewardData has run.
        return shopChargeRewardData;
    }

    /// <summary>
    /// 通过ID获取一个 充值数据
    /// </summary>
    /// <param name="chargeId"></param>
    /// <returns></returns>
    public DefShop.ShopChargeData GetChargeDataById(int chargeId)
    {
        // Linear search that returns the first match, so with duplicate IDs the earlier row wins.
        for (int i = 0, max = shopChargeData.Count; i < max; i++)
        {
            if (shopChargeData[i].chargeId == chargeId)
            {
                return shopChargeData[i];
            }
        }
        
        // A miss returns a new entry with chargeId -1 instead of null, so callers test the ID
        // instead of checking for null.
        DefShop.ShopChargeData scd = new DefShop.ShopChargeData();
        scd.chargeId = -1;
        return scd;//返回一个数据ID为无效的
    }

    /// <summary>
    /// 通过特定的类型，获取一串充值数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<DefShop.ShopChargeData> GetChargeDataByType(int type)
    {
        // Keeps the original table order. An unknown type gives an empty list.
        List<DefShop.ShopChargeData> list = new List<DefShop.ShopChargeData>();
        for (int i = 0, max = shopChargeData.Count; i < max; i++)
        {
            if (shopChargeData[i].type == type)
            {
                list.Add(shopChargeData[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the first box with this boxId, or a new entry with boxId -1 on a miss, in the same
    /// way as GetChargeDataById.
    /// </summary>
    public DefShop.ShopData GetDataById(int boxId)
    {
        for (int i = 0, max = shopDataList.Count; i < max; i++)
        {
            if (shopDataList[i].boxId == boxId)
            {
                return shopDataList[i];
            }
        }
        DefShop.ShopData ShopData = new DefShop.ShopData();
        ShopData.boxId = -1;
        return ShopData;
    }

    public List<DefShop.VipItemData> GetVipItemList()
    {
        // Lazily creates the list, so this method never returns null even before SetChargeItemData
        // is called.
        if (shopChargeItemData == null)
        {
            shopChargeItemData = new List<DefShop.VipItemData>();
        }
        return shopChargeItemData;
    }
}
