/*
 * Sends character-group requests and applies each 2xx reply to Main.data and the UI. The
 * CHARACTER_LIST reply fills character, bag, chapter and sign data in one pass, then starts the
 * heartbeat and switches to the UI scene. Only the power and bag handlers check Main.scene.ui for
 * null; the other handlers that touch the UI use it directly.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 角色数据、体力、VIP、兑换码、绑定、改名换头像, 以及登录后推送的背包和任务
/// </summary>
public class CmdCharacter
{
    public void GetCharacterList()
    {
        Main.net.Send(CmdId.CHARACTER_LIST, null);
    }

    public void SetLanguageType(MonoTool.langType type)
    {
        Main.net.Send(CmdId.SET_LANGUAGE, new CS_Request { value = (int)type });
    }

    public void PlayerDetailInfo(int playerId)
    {
        Main.net.Send(CmdId.PLAYER_DETAIL, new CS_Request { value = playerId });
    }

    public void PlayerPower(int playerId)
    {
        Main.net.Send(CmdId.PLAYER_POWER, new CS_Request { value = playerId });
    }

    public void BuyPower()
    {
        Main.net.Send(CmdId.BUY_POWER, null);
    }

    public void VipGold(int type)
    {
        Main.net.Send(CmdId.VIP_GOLD, new CS_Request { value = type });
    }

    public void AppleKey(string code)
    {
        Main.net.Send(CmdId.APPLE_KEY, new CS_Request { text = code });
    }

    public void LinkWeiXin(string name, string headicon, string linkId, int loginType)
    {
        Main.net.Send(CmdId.LINK_ACCOUNT, new CS_LinkAccount { name = name, headicon = headicon, linkId = linkId, loginType = loginType });
    }

    public void AlterName(string name)
    {
        Main.net.Send(CmdId.ALTER_NAME, new CS_Request { text = name });
    }

    public void AlterHead(string headicon)
    {
        Main.net.Send(CmdId.ALTER_HEAD, new CS_Request { text = headicon });
    }

    public void Receive(int cmd, byte[] frame)
    {
        DataCharacter character = Main.data.character;
        SceneUi ui = Main.scene.ui;
        switch (cmd)
        {
            case CmdId.CHARACTER_LIST:
                SC_CharacterList list = NetSocket.Read<SC_CharacterList>(frame);
                character.SetData(list);
                Main.data.bag.SetItems(list.items);
                Main.data.chapter.SetData(list.stages, list.currentStage, list.skillUnlockStage, list.rewardStars);
                // Month and day are each saved one higher; for example, signMonth 0 and signDay 4
                // are saved as month 1, day 5.
                Main.data.sign.SaveSignData(list.signMonth + 1, list.signDay + 1, list.signType);
                // The heartbeat is started here and after a reconnect login in CmdLogin.
                Main.monoTool.StartHB();
                Main.scene.ChangeSceneState(DefScene.SceneState.UI);
                break;
            case CmdId.PLAYER_DETAIL:
                // global:: is needed because this class has a method named PlayerDetailInfo, which
                // would otherwise hide the type of the same name.
                global::PlayerDetailInfo info = NetSocket.Read<global::PlayerDetailInfo>(frame);
                ui.playerInfo.gameObject.SetActive(true);
                ui.playerInfo.SetInfo(info);
                break;
            case CmdId.PLAYER_POWER:
            // Both replies carry a PowerInfo, and it replaces character.power.
            case CmdId.BUY_POWER:
                character.power = NetSocket.Read<PowerInfo>(frame);
                // When there is no UI, the power is still stored but no page is refreshed.
                if (ui != null)
                {
                    ui.pagePve.SetPower();
                }
                break;
            case CmdId.APPLE_KEY:
                // Only the first item of the redeemed reward is shown.
                Item item = NetSocket.Read<Reward>(frame).items[0];
                ui.GetItem.SetInfo(item.id, item.count);
                break;
            case CmdId.LINK_ACCOUNT:
                // The reply is read back as a CS_LinkAccount. Only a WXCHAT loginType marks the
                // player as a WeChat user and updates the settings page.
                if (NetSocket.Read<CS_LinkAccount>(frame).loginType == (int)DefCharacter.LoginType.WXCHAT)
                {
                    character.isWXUser = true;
                    ui.PersonalInfo.uiSetting.BindWeChat();
                }
                break;
            case CmdId.ALTER_NAME:
                // The name is taken from the reply's text, so the local name changes only once the
                // server answers.
                character.name = NetSocket.Read<CS_Request>(frame).text;
                ui.topBar.SetPlayerName();
                ui.topBar.SetBarBaseInfo();
                ui.playerInfo.ShowName(character.name);
                break;
            case CmdId.ALTER_HEAD:
                // The same headicon string is stored and also used as the asset name passed to
                // GetImageFromAB for the personal-info panel.
                character.headicon = NetSocket.Read<CS_Request>(frame).text;
                ui.topBar.SetHeadIcon();
                ui.PersonalInfo.AlterIcon(Main.netResource.GetImageFromAB(character.headicon));
                break;
            case CmdId.BAG:
                Main.data.bag.SetItems(NetSocket.Read<Reward>(frame).items);
                // 碎片数由抽卡碎片飞到顶栏后递增显示, 这里只刷新金币
                if (ui != null)
                {
                    ui.topBar.SetBaseInfo(UiGoLocation.GoType.MONEY);
                }
                break;
            case CmdId.REWARD_MISSION_LIST:
                // Both mission lists are only stored; nothing on screen is refreshed here.
                Main.data.mission.SaveData(NetSocket.Read<SC_RewardMissionList>(frame));
                break;
            case CmdId.FRESH_MISSION_LIST:
                Main.data.newHandSign.SaveData(NetSocket.Read<SC_FreshPersonMissionList>(frame));
                break;
        }
    }
}
