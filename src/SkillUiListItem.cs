/*
 * Fills one skill row from a skill config entry, writing the name, the five colour costs and the
 * description into whichever labels are assigned. UnLock switches the row to its unlocked look.
 */
using UnityEngine;

public class SkillUiListItem : MonoBehaviour {
	DefSkill.SkillData data;
	
	//技能信息
	public UILabel 		nameLabel;			//名字
	public UILabel 		redLabel;			//消耗红
	public UILabel 		blueLabel;			//消耗蓝
	public UILabel 		yellowLabel;		//消耗黄
	public UILabel 		greenLabel;			//消耗绿
	public UILabel 		purpleLabel;		//消耗紫
	public UILabel 		desLabel;			//技能效果描述
	public UILabel		itemCount;
	public GameObject	black;
	public UIEventListener 		btn_HeCheng;
	public IcoSkill ico;
	bool isLock = true;

	void Awake()
	{

	}

	void Start ()
	{

	}

	//_data是配表数据项
	public void SetInfo(DefSkill.SkillData _data)
	{
		// The entry is kept so that GetSkillID can return its skillID later. Any label left
		// unassigned in the inspector is skipped.
		data = _data;
		
		if(nameLabel != null)
		{
			nameLabel.text = data.name;
		}
		
		if(redLabel != null)
		{
			redLabel.text = data.red.ToString();
		}
		
		if(blueLabel != null)
		{
			blueLabel.text = data.blue.ToString();
		}
		
		if(yellowLabel != null)
		{
			yellowLabel.text = data.yellow.ToString();
		}
		
		if(greenLabel != null)
		{
			greenLabel.text = data.green.ToString();
		}
		
		if(purpleLabel != null)
		{
			purpleLabel.text = data.purple.ToString();
		}
		
		if(desLabel != null)
		{
			desLabel.text = data.des;
		}
	}

	public int GetSkillID()
	{
		return data.skillID;
	}
	
	/// <summary>
	/// The _level argument is not read. The row always shows the icon and hides the btn_HeCheng
	/// button, the item count and the black overlay.
	/// </summary>
	public void UnLock(int _level)
	{
		isLock = false;
		ico.gameObject.SetActive (true);
		btn_HeCheng.gameObject.SetActive (false);
		itemCount.gameObject.SetActive (false);
		black.gameObject.SetActive (false);
	}
}
