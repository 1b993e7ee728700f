/*
 * Displays one item card in the special lottery. SetBaseInfo resolves an id first as goods, then
 * as level-1 equipment, turns on the effect and returns the name at once. _setInfo runs one second
 * later: it hides the effect and fills the two name labels, the quality sprites and the icon.
 * Clicking the card opens a skill tip or an equipment tip, depending on which data is set.
 */
using UnityEngine;

public class UiSpecialLotteryItem : MonoBehaviour
{
    public GameObject objEffect;
    public UISprite spriWord;
    public UISprite spriQuality;
    public UITexture textureItem;
    public UILabel[] labName;

    private DefSkill.SkillData skillData;
    private DefEquip.EquipData equipData;
    private DefGoods.GoodsData goodsData;
    private string itemName = string.Empty;

    void OnClick()
    {
        // Skill data is loaded only for goods, so a zero skillID falls through to the equipment
        // check; when both ids are zero, the click does nothing.
        if (skillData.skillID != 0)
        {
            Main.scene.ui.SkillInfoTip.SetInfo(skillData);
        }
        else if (equipData.ID != 0)
        {
            Main.scene.ui.EquipInfoTip.SetInfo(equipData);
        }
    }

    private void _setInfo()
    {
        objEffect.SetActive(false);

        if (goodsData.ID != 0)
        {
            // A goods card uses the goods value as a skill id, which is what lets OnClick show a
            // skill tip for it.
            skillData = Main.config.skill.GetSkillData(goodsData.value);
            labName[0].text = SystemTools.GetStr(itemName);
            labName[1].text = labName[0].text;
            _setQuality(goodsData.quality);
            textureItem.mainTexture = Main.netResource.GetImageFromAB(goodsData.resID);
        }
        else
        {
            labName[0].text = SystemTools.GetStr(itemName);
            labName[1].text = labName[0].text;
            _setQuality(equipData.quality);
            // An equipment icon is looked up by the equip ID itself, while a goods icon uses
            // resID.
            textureItem.mainTexture = Main.netResource.GetImageFromAB(equipData.ID);
        }
    }

    public string SetBaseInfo(int itemId)
    {
        objEffect.SetActive(true);

            // goodsData is replaced on every call, but equipData and skillData keep whatever an
            // earlier call stored; a goods ID of 0 means no goods matched.
            goodsData = Main.config.goods.GetGoodsData(itemId);
            if (goodsData.ID != 0)
            {
                itemName = goodsData.name;
            }
            else
            {
                equipData = Main.config.equip.GetEquipData(itemId, 1);
                itemName = equipData.name;
            }

        // For one second, the labels still show the previous card even though the new name has
        // already been returned.
        Invoke("_setInfo", 1);

        return itemName;
    }

    private void _setQuality(int quality)
    {
        // Quality 3 and quality 4 each get their own word background and a visible glow sprite;
        // any other value gets the plain background and hides the glow.
        if (quality == 3)
        { //精英
            spriWord.spriteName = "kapaiwenzilandi";
            spriQuality.spriteName = "lanfaguang";
            spriQuality.enabled = true;
        }
        else if (quality == 4)
        { //史诗
            spriWord.spriteName = "kapai wenzi zidi";
            spriQuality.spriteName = "zifaguang";
            spriQuality.enabled = true;
        }
        else
        {
			spriWord.spriteName = "kapai wenzi di";
			spriQuality.enabled = false;
        }
    }

    public void ShowItemEffect()
    {
        objEffect.SetActive(true);
        // The effect is turned off again after one second.
        Invoke("_waitTimeHideEffect", 1f);
    }

    public void _waitTimeHideEffect()
    {
        objEffect.SetActive(false);
    }

}
