/*
 * Spawns fight effects from prefabs under the scene's EffectLayer object and builds the records
 * used for skill and buff effect playback. Each spawned effect gets a half-second lifetime. The
 * energy-fly effect also tweens over that same time, from a gem to the receiving side's avatar.
 * EffectLayer is looked up once, when the instance is created, so it must already exist in the
 * scene then. If it or the prefab is missing, nothing is spawned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗特效，都放在 "EffectLayer" 下
/// </summary>
public class PVEEffect
{
    /// <summary>
    /// The same value serves as the self-destroy time and the fly tween's duration, so a fly effect
    /// disappears as it reaches the avatar.
    /// </summary>
    private const float LIFE_TIME = 0.5f;

    public PVESkillBuffEffectCasting casting = new PVESkillBuffEffectCasting();
    public PVESkillBuffEffectData effectData = new PVESkillBuffEffectData();

    private GameObject effectLayer = GameObject.Find("EffectLayer");

    /// <summary>
    /// 一次技能或 buff 特效的资料，type 1 技能 2 buff
    /// </summary>
    public DefEffect.SkillBuffEffectData CreateData(int _id, int _type, PVEDef.Controller _side)
    {
        DefEffect.SkillBuffEffectData data = new DefEffect.SkillBuffEffectData();
        data.ID = _id;
        data.type = _type;
        // The side is mapped by its numeric value, so PLAYER (0) becomes whichever TARGET member
        // has value 0.
        data.player = (DefEffect.TARGET)(int)_side;
        data.colList = new List<int>();
        data.rowList = new List<int>();
        data.gemList = new List<DefEffect.GemData>();
        return data;
    }

    public void AddGemDeleteEffect(int _gemType, Vector3 _localPos)
    {
        // The prefab name is the effect name plus the gem type number; for example, type 3 loads
        // GemDelete3.
        GameObject effectObj = Add("GemDelete" + _gemType);
        if (effectObj != null)
        {
            effectObj.transform.localPosition = _localPos;
        }
    }

    /// <summary>
    /// 能量从珠子飞到 _target 的头像
    /// </summary>
    public void AddGemEnergyFlyEffect(int _gemType, PVEDef.Controller _target, Vector3 _worldPos)
    {
        GameObject effectObj = Add("GemEnergyFly" + _gemType);
        if (effectObj != null)
        {
            PVEHead head = Main.scene.fightPVE.res.head;
            GameObject ico = _target == PVEDef.Controller.PLAYER ? head.playerIco : head.npcIco;
            effectObj.transform.position = _worldPos;
            // The avatar's world position is converted into EffectLayer's local space, because
            // TweenPosition moves localPosition while the start point was set in world space.
            TweenPosition.Begin(effectObj, LIFE_TIME, NGUIMath.WorldToLocalPoint(ico.transform.position, UICamera.mainCamera, Camera.main, effectLayer.transform));
        }
    }

    private GameObject Add(string _effectName)
    {
        GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
        if (effectPrefab == null || effectLayer == null)
        {
            return null;
        }
        GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
        effectObj.transform.parent = effectLayer.transform;
        effectObj.transform.localScale = Vector3.one;
        effectObj.layer = 9;
        EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
        if (effectSelfDestory != null)
        {
            effectSelfDestory.LifeTime = LIFE_TIME;
        }
        return effectObj;
    }
}
