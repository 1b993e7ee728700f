/*
 * Keeps the client-side state of a reward mission list. SaveData copies the type, finish time,
 * refresh counts and both reward arrays from an SC_RewardMissionList message, and the getters
 * return them unchanged. FinishTimeCountDown lowers the finish time by one per call, so the caller
 * sets the tick rate. SaveData must run before IsCanFresh, which reads the reward array's length.
 */
using UnityEngine;
using VALBEZA;
using ProtocolClient;

public class DataMission
{
   private int m_FinishTime; //完成时间
   private int m_AllCount;   //刷新总次数
   private int m_FreshCount; //当前剩余刷新次数
   private MissionReward[] m_MissionList; //玩家已领取的任务
   private RewardItem[] m_RewardList; //任务奖励道具 ---随机奖励
   private int curSelectRewardId;//当前选中的奖励所在筛子上的位置
   private int missionType;//1：中级任务刷新，2：高级任务刷新
    
    public DataMission()
   {

   }

   public int CurSelectRewardId
   {
       get
       {

           return curSelectRewardId;
       }
       set
       {

           curSelectRewardId = value;
       }
   }
   public int MissionType
   {
       get
       {
           return missionType;

       }
       set
       {
           missionType = value;
       }
   }
   /// <summary>
   /// 每秒刷新任务完成倒计时
   /// </summary>
   public void FinishTimeCountDown()
   {
       // The guard stops the countdown at zero: 1 becomes 0, and later calls leave it at 0.
       if( m_FinishTime > 0)
       m_FinishTime--;
   }
   /// <summary>
   /// 获取任务完成时间
   /// </summary>
   /// <returns></returns>
   public int GetFinishTime()
   {

        return m_FinishTime;  
   }

   /// <summary>
   /// 获取任务当前刷新次数
   /// </summary>
   /// <returns></returns>
   public int GetFreshCount()
   {

       return m_FreshCount;
   }

   /// <summary>
   /// 获取任务总刷新次数
   /// </summary>
   /// <returns></returns>
   public int GetAllCount()
   {

       return m_AllCount;

   }

   /// <summary>
   /// 判断任务是否已经达到最大刷新次数
   /// </summary>
   /// <returns></returns>
   public bool IsFullFreshCount()
   {
       // True only when both counts match, e.g. 3 and 3; 2 and 3 gives false.
       return  m_FreshCount == m_AllCount; 
   }
   /// <summary>
   /// 任务奖励数组是否有数据
   /// </summary>
   /// <returns></returns>
   public bool IsCanFresh()
  {
      return m_RewardList.Length != 0;
  }

   /// <summary>
   /// 返回已经领取了的任务奖励数组
   /// </summary>
   /// <returns></returns>
   public MissionReward[] GetMissionRewardList()
   {
       return m_MissionList ;
   }

   /// <summary>
   /// 返回道具奖励数组
   /// </summary>
   /// <returns></returns>
     public RewardItem[] GetRewardItemList()
   {
       return m_RewardList;
   }

     public void SaveData(SC_RewardMissionList data)
     {
         MissionType = data.type;
         // The value is narrowed to int, and each FinishTimeCountDown call subtracts one from it.
         m_FinishTime = (int)data.finishTime;
         m_FreshCount = data.freshCount;
         m_AllCount = data.allCount;
         m_MissionList = data.RewardMissionList;
         m_RewardList = data.RewardItemList ;

     }
}
