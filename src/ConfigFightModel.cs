/*
 * Holds PVP rank rows loaded from XML through SetConfig and maps a score to its rank.
 * SetPvpScoreData clears the list and then appends rows in file order. GetStageScoreInfo relies on
 * that order being ascending by point.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// PVP段位表
/// </summary>
public class ConfigFightModel
{
    public struct PvpScoreInfo
    {
        public int ID;
        /// <summary>
        /// 段位最低积分
        /// </summary>
        public int point;
        public string headFrame;
    }

    private List<PvpScoreInfo> scoreInfoList = new List<PvpScoreInfo>();

    public ConfigFightModel()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        scoreInfoList.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置段位表：item ID point headFrame，按 point 从低到高
    /// </summary>
    public void SetPvpScoreData(XmlDocument _xmlDoc)
    {
        scoreInfoList.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                PvpScoreInfo data = new PvpScoreInfo();
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.point = int.Parse(element.GetAttribute("point"));
                data.headFrame = element.GetAttribute("headFrame");
                scoreInfoList.Add(data);
            }
        }
    }

    /// <summary>
    /// 积分所在的段位：point 不大于积分的最后一段
    /// </summary>
    public PvpScoreInfo GetStageScoreInfo(int _pvpPoint)
    {
        PvpScoreInfo data = new PvpScoreInfo();
        // The loop never breaks, so the last qualifying row wins. With points 0, 1000 and 2000 and
        // a score of 1500, rows 0 and 1000 pass and 1000 is returned. A score below every point,
        // or an empty table, returns a zeroed struct with null headFrame.
        for (int i = 0; i < scoreInfoList.Count; i++)
        {
            if (scoreInfoList[i].point <= _pvpPoint)
            {
                data = scoreInfoList[i];
            }
        }
        return data;
    }
}
