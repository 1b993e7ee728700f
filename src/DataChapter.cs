/*
 * Holds the server's stage progress and star rewards. SetData replaces the stages, the
 * skill-unlock stage and the rewards, sorting the rewards by ascending starCount. SetStages alone
 * refreshes the stages and leaves the rewards as they are. Lookups scan stageList in server order.
 */
using System.Collections.Generic;
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 关卡进度: 已开启的关卡、星数、星级奖励、技能携带的解锁
/// </summary>
public class DataChapter
{
    /// <summary>
    /// 刚从PVE战斗回来
    /// </summary>
    public bool isFromPve;

    private List<StageInfo> stageList = new List<StageInfo>();
    private List<RewardStar> rewardList = new List<RewardStar>();
    private int currentStageId;
    private int skillUnlockStageId;
    private int lastStageStarCount;

    public void SetData(StageInfo[] stages, int currentStage, int skillUnlockStage, RewardStar[] rewards)
    {
        SetStages(stages, currentStage);
        skillUnlockStageId = skillUnlockStage;
        rewardList = new List<RewardStar>(rewards);
        // This sort is what makes GetNextRewardInfo return the lowest unclaimed tier.
        rewardList.Sort((x, y) => x.starCount - y.starCount);
    }

    public void SetStages(StageInfo[] stages, int currentStage)
    {
        stageList = new List<StageInfo>(stages);
        currentStageId = currentStage;
    }

    public int GetcurrentStageId()
    {
        return currentStageId;
    }

    public int GetLastStageStarCount()
    {
        return lastStageStarCount;
    }

    public void SetLastStageStarCount(int count)
    {
        lastStageStarCount = count;
    }

    public int GetBattleStarCount()
    {
        int count = 0;
        foreach (StageInfo stage in stageList)
        {
            count += stage.star;
        }
        return count;
    }

    /// <summary>
    /// 下一档奖励: 按星数排序后第一个还没领取的档, 全部领完为 null
    /// </summary>
    public RewardStar GetNextRewardInfo(int starCount)
    {
        // For example, tiers 30 (claimed), 10 (claimed) and 20 (unclaimed) sort to 10, 20, 30, so
        // 20 is returned.
        foreach (RewardStar reward in rewardList)
        {
            if (!reward.isGet)
            {
                return reward;
            }
        }
        return null;
    }

    /// <summary>
    /// 关卡进度; 没开启的关卡为未完成
    /// </summary>
    public StageInfo GetBattleData(int battleId)
    {
        foreach (StageInfo stage in stageList)
        {
            if (stage.id == battleId)
            {
                return stage;
            }
        }
        // A stage that is not in the list comes back as a fresh StageInfo with only id set; its
        // star and finish members hold their defaults.
        return new StageInfo { id = battleId };
    }

    /// <summary>
    /// 第一个开启了但还没通过的关卡, 全部通过为 0
    /// </summary>
    public int GetNotPassStageId()
    {
        foreach (StageInfo stage in stageList)
        {
            if (!stage.isFinish)
            {
                return stage.id;
            }
        }
        return 0;
    }

    /// <summary>
    /// 进入解锁关卡或解锁关卡已通过后可以携带技能
    /// </summary>
    public bool IsSkillCarryUnlock(int battleId)
    {
        // A skillUnlockStageId of 0 gives false. With unlock stage 5, battle 5 gives true, and
        // battle 7 gives true only once stage 5 is finished.
        return skillUnlockStageId != 0 && (battleId == skillUnlockStageId || GetBattleData(skillUnlockStageId).isFinish);
    }

    public bool AllBattleContainId(int battleId)
    {
        return stageList.Exists(stage => stage.id == battleId);
    }

    public void Destroy()
    {
        // Only the lists are cleared; currentStageId, skillUnlockStageId, lastStageStarCount and
        // isFromPve keep their values.
        stageList.Clear();
        rewardList.Clear();
    }
}
