/*
 * Turns PVE play-mode XML into two ID-keyed lookup tables and answers queries against them.
 * SetModelData reads the id and type from the info element and sends the item elements to
 * SetZFData for type 1 or SetLDData for type 2. Each loader builds one record from every item and
 * stores it under that ID, replacing any earlier record with the same ID. Getters return the
 * stored record, or a new one with ID 0 when none exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

public class ConfigPVEPlayModel
{
    private Dictionary<int, DefPVEPlayModel.ZFData> zfDataList = new Dictionary<int, DefPVEPlayModel.ZFData>();                                // PVE战法队伍数据列表
    private Dictionary<int, DefPVEPlayModel.LDData> ldDataList = new Dictionary<int, DefPVEPlayModel.LDData>();

	public ConfigPVEPlayModel()
	{
		Init();
	}

	private void Init()
	{
        
	}

    public void Destroy()
    {
        
    }

    #region 通用方法
    
    /// <summary>
    /// Finds a public method with exactly the name in _fun and calls it with _data as its argument
    /// list, so _data must match that method's parameters. An unknown name does nothing, and the
    /// private SetZFData and SetLDData cannot be reached this way.
    /// </summary>
    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = this.GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    #endregion

    #region PVE玩家更多玩法
        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetModelData(XmlDocument _xmlDoc)
        {
            int ID = 0;
            int type = 0;
            XmlNodeList info = _xmlDoc.GetElementsByTagName("info");
            // With several info elements the loop keeps overwriting, so the last one's id and type
            // win; with none, type stays 0 and nothing is stored.
            foreach (XmlElement ele in info)
            {
                ID = int.Parse(ele.GetAttribute("id"));
                type = int.Parse(ele.GetAttribute("type"));
            }

            // Every item element in the whole document is passed on, not only the ones under the
            // info element.
            XmlNodeList xmlNodeList = _xmlDoc.GetElementsByTagName("item");
            // Types other than 1 and 2 are ignored without any error.
            if (type == 1) SetZFData(ID, xmlNodeList);
            else if (type == 2) SetLDData(ID, xmlNodeList);

        }
        /// <summary>
        /// Uses the same type numbers as SetModelData; any other type reports false.
        /// </summary>
        public bool IsHaveData(int _ID, int _type)
        {
            if (_type == 1) return IsHaveZFData(_ID);
            else if (_type == 2) return IsHaveLDData(_ID);
            return false;
        }
        #region 战法
        /// <summary>
        /// Each item supplies count, skill, index and a grid. A missing numeric attribute makes
        /// int.Parse throw, and the table stays unchanged because the record is stored only at the
        /// end.
        /// </summary>
        private void SetZFData(int _ID, XmlNodeList _nodeList)
        {
            DefPVEPlayModel.ZFData pzdata = new DefPVEPlayModel.ZFData();
            pzdata.ID = _ID;
            pzdata.type = 1;

            pzdata.infoList = new List<DefPVEPlayModel.ZFInfo>();
            foreach (XmlElement element in _nodeList)
            {
                DefPVEPlayModel.ZFInfo info = new DefPVEPlayModel.ZFInfo();
                info.count = int.Parse(element.GetAttribute("count"));
                info.skillID = int.Parse(element.GetAttribute("skill"));
                info.index = int.Parse(element.GetAttribute("index"));

                info.posList = new List<Vector2>();
                string grid = element.GetAttribute("grid");
                // Each '-'-delimited piece from CutString is converted by CutStringToInt with ','.
                // Only the first two ints become x and y, so every piece must yield at least two.
                List<string> cutStrList = Main.monoTool.CutString(grid, '-');
                for (int i = 0; i < cutStrList.Count; i++)
                {
                    List<int> cutIntList = Main.monoTool.CutStringToInt(cutStrList[i], ',');
                    Vector2 pos = new Vector2();
                    pos.x = cutIntList[0];
                    pos.y = cutIntList[1];
                    info.posList.Add(pos);
                }
                pzdata.infoList.Add(info);
            }
            zfDataList[_ID] = pzdata;

        }
        /// <summary>
        /// An unknown id yields a fresh record whose ID is 0, so callers can test ID against 0 or
        /// call IsHaveZFData first.
        /// </summary>
        public DefPVEPlayModel.ZFData GetZFData(int _ID)
        {
            DefPVEPlayModel.ZFData pzdata = new DefPVEPlayModel.ZFData();
            pzdata.ID = 0;
            if (zfDataList.ContainsKey(_ID)) return zfDataList[_ID];
            return pzdata;
        }
        public bool IsHaveZFData(int _ID)
        {
            return zfDataList.ContainsKey(_ID);
        }
        #endregion

        #region 龙鼎
        /// <summary>
        /// Parses seven integer attributes plus two call lists written as name(args) pieces. A list
        /// attribute of "0" leaves that list empty.
        /// </summary>
        private void SetLDData(int _ID, XmlNodeList _nodeList)
        {
            DefPVEPlayModel.LDData pldata = new DefPVEPlayModel.LDData();
            pldata.ID = _ID;
            pldata.type = 2;

            pldata.infoList = new List<DefPVEPlayModel.LDInfo>();
            foreach (XmlElement element in _nodeList)
            {
                string cutStr = string.Empty;
                List<string> cutStrList;
                DefPVEPlayModel.LDInfo info = new DefPVEPlayModel.LDInfo();
                info.castingList = new List<DefPVEPlayModel.LDCasting>();
                info.index = int.Parse(element.GetAttribute("index"));
                info.target = int.Parse(element.GetAttribute("target"));
                info.type = int.Parse(element.GetAttribute("type"));
                info.startRound = int.Parse(element.GetAttribute("startRound"));
                info.continuedRound = int.Parse(element.GetAttribute("continuedRound"));
                info.intervalRound = int.Parse(element.GetAttribute("intervalRound"));
                info.castingType = int.Parse(element.GetAttribute("castingType"));

                info.castingList = new List<DefPVEPlayModel.LDCasting>();
                cutStr = element.GetAttribute("castingList");
                if (cutStr != "0")
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            // Each piece must contain '(' and end with exactly one character after
                            // the arguments. For "f(5,6)", index is 1 and the name is
                            // Substring(0,1) = "f". The length 6-2-1 = 3 gives Substring(2,3) =
                            // "5,6", which drops the closing ')'.
                            int index = cutStrList[i].IndexOf('(');
                            string funcName = cutStrList[i].Substring(0, index);
                            string funcData = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);

                            DefPVEPlayModel.LDCasting casting = new DefPVEPlayModel.LDCasting();
                            casting.function = funcName;
                            casting.parList = Main.monoTool.CutStringToInt(funcData, ',');
                            info.castingList.Add(casting);
                        }
                    }
                }
                info.conditionList = new List<DefPVEPlayModel.LDCondition>();
                cutStr = element.GetAttribute("conditionList");
                // Condition pieces use the same name(args) layout and arithmetic as the casting
                // pieces above.
                if (cutStr != "0")
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            int index = cutStrList[i].IndexOf('(');
                            string funcName = cutStrList[i].Substring(0, index);
                            string funcData = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);

                            DefPVEPlayModel.LDCondition condition = new DefPVEPlayModel.LDCondition();
                            condition.function = funcName;
                            condition.parList = Main.monoTool.CutStringToInt(funcData, ',');
                            info.conditionList.Add(condition);
                        }
                    }
                }
                pldata.infoList.Add(info);
            }
            ldDataList[_ID] = pldata;

        }
        /// <summary>
        /// Uses the same fallback as GetZFData: an unknown id yields a new record with ID 0.
        /// </summary>
        public DefPVEPlayModel.LDData GetLDData(int _ID)
        {
            DefPVEPlayModel.LDData pldata = new DefPVEPlayModel.LDData();
            pldata.ID = 0;
            if (ldDataList.ContainsKey(_ID)) return ldDataList[_ID];
            return pldata;
        }
        public bool IsHaveLDData(int _ID)
        {
            return ldDataList.ContainsKey(_ID);
        }
        #endregion

    #endregion
}
