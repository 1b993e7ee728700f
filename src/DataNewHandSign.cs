/*
 * Keeps the newcomer mission reward list received from the server and answers lookups by day index
 * and by sign state. SaveData must run first, because every other method reads the array without a
 * null check.
 */
using VALBEZA;

using ProtocolClient;


public class DataNewHandSign
{
    public DataNewHandSign()
    {
    }

    private FreshMissionReward[] missionRewardArray;

    public FreshMissionReward[] MissionRewardArray
    {
        get { return missionRewardArray; }
        private set { missionRewardArray = value; }
    }

    private bool m_IsFinishMission;

    public void SaveData(SC_FreshPersonMissionList data)
    {
        // The array is stored before the result check, so it is replaced even when the reply
        // carries result -1.
        MissionRewardArray = data.FreshPersonMissionLists;
        // A result of -1 or a type of 1 marks the whole series finished. Any other reply clears
        // the flag.
        if (data.result == -1 || data.type == 1)
        {
            m_IsFinishMission = true;
            return;
        }

        for (int i = 0, max = MissionRewardArray.Length; i < max; ++i )
        {
            if (2 != MissionRewardArray[i].signtype
                || 2 != MissionRewardArray[i].type)
            {
                break;
            }
        }
        m_IsFinishMission = false;
    }

    public FreshMissionReward GetMissionReward(int dayIndex)
    {
        for (int i = 0; i < MissionRewardArray.Length; ++i)
        {
            if (MissionRewardArray[i].index == dayIndex)
            {
                return MissionRewardArray[i];
            }
        }
        return null;
    }

    public bool IsOverMissionReward()
    {
        return m_IsFinishMission;
    }

    /// <summary>
    /// 当天有没做完的就返回
    /// 最近3天没做的
    /// </summary>
    /// <returns></returns>
    public FreshMissionReward GetNotFinishMission()
    {
        for (int i = 0, max = MissionRewardArray.Length; i < max; ++i)
        {
            // Returns the first entry, in array order, whose signtype is 1 or whose type is
            // anything other than 2. Returns null if no entry qualifies.
            if (1 == MissionRewardArray[i].signtype
                || 2 != MissionRewardArray[i].type)
            {
                return MissionRewardArray[i];
            }
        }
        return null;
    }

    public bool IsSign()
    {
        for(int i = 0,max = missionRewardArray.Length;i<max;++i)
        {
            // True when any entry has signtype 1.
            if(1 == missionRewardArray[i].signtype)
            {
                return true;
            }
        }
        return false;
    }

    public void NewPlayerHandSign(int dayIndex)
    {
        for (int i = 0, max = MissionRewardArray.Length; i < max; ++i)
        {
            if (MissionRewardArray[i].index == dayIndex)
            {
                // The entries are reference objects, since the lookups can return null, so this
                // edits the stored array. Every entry with that index is marked, not just the
                // first.
                MissionRewardArray[i].signtype = 2;
            }
        }
    }

    public FreshMissionReward GetDataByDayIndex(int dayIndex)
    {
        // Same lookup as GetMissionReward: the first entry with that index, or null.
        for (int i = 0, max = MissionRewardArray.Length; i < max; ++i)
        {
            if (MissionRewardArray[i].index == dayIndex)
            {
                return MissionRewardArray[i];
            }
        }
        return null;
    }
}
