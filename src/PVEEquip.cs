/*
 * Turns each side's equipment into battle buffs. Check reads the player's equipped items and then
 * the NPC's, looks up each item's config by ID and level, and adds every buff ID that config lists
 * to the buff system under that same side. The constructor, Init, Destroy and InitEquip hold no
 * logic.
 */
using UnityEngine;

public class PVEEquip
{
	// 構造
	public PVEEquip()
	{
		Init();
	}
	
	// 初始化
	private void Init()
	{

	}
	
	// 銷燬
	public void Destroy()
	{
		
	}
	
	// 初始化裝備數值
	public void InitEquip()
	{
		
	}
	
	// 檢查雙方裝備
	public void Check()
	{
		PVEDef.PlayerData playerData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.PLAYER);
		for(int i = 0; i < playerData.equipDataList.Count; i++)
		{
			DefEquip.EquipData equipData = Main.config.equip.GetEquipData(playerData.equipDataList[i].ID, playerData.equipDataList[i].level);
			// A config whose buff list is null adds nothing, and so does an empty list.
			if(equipData.buffIDList != null)
			{
				for(int j = 0; j < equipData.buffIDList.Count; j++)
				{
					Main.scene.fightPVE.buff.Add(PVEDef.Controller.PLAYER, equipData.buffIDList[j]);
				}
			}
		}
		
		PVEDef.PlayerData npcData = Main.scene.fightPVE.data.GetPlayerData(PVEDef.Controller.NPC);
		for(int i = 0; i < npcData.equipDataList.Count; i++)
		{
			DefEquip.EquipData equipData = Main.config.equip.GetEquipData(npcData.equipDataList[i].ID, npcData.equipDataList[i].level);
			if(equipData.buffIDList != null)
			{
				for(int j = 0; j < equipData.buffIDList.Count; j++)
				{
					Main.scene.fightPVE.buff.Add(PVEDef.Controller.NPC, equipData.buffIDList[j]);
				}
			}
		}
	}
}
