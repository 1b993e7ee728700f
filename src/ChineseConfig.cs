/*
 * Holds fixed Chinese text for client connection, update, server status, a health notice and login
 * screens as static jagged arrays, read as Table[row][index] without an instance. Each table has
 * two rows with identical strings, so either row gives the same text for a given index.
 */
using System;
using UnityEngine;

[Serializable()]
public class ChineseConfig : MonoBehaviour
{
	/// <summary>
	/// Tips rows hold eight messages, indices 0 to 7; for example Tips[0][1] is the outdated-client
	/// message, whose \n breaks it over two lines.
	/// </summary>
	[NonSerialized]
	public static string[][] Tips = new string[][] { 
        new string[] {
            "连接服务器失败",
            "客户端版本过低, \n请前去更新客户端",
            "快速游戏",
            "重新连接",
            "现在是非WiFi状态，是否继续下载？",
            "更新资源",
            "解压",
            "当前没有网络信号，请检查重试"
        },
         new string[] {
            "连接服务器失败",
            "客户端版本过低, \n请前去更新客户端",
            "快速游戏",
            "重新连接",
            "现在是非WiFi状态，是否继续下载？",
            "更新资源",
            "解压",
            "当前没有网络信号，请检查重试"
        }
    };

	/// <summary>
	/// ServerTips rows hold six entries, so index 6 or higher throws IndexOutOfRangeException.
	/// </summary>
	[NonSerialized]
	public static string[][] ServerTips = new string[][] { 
        new string[] {
            "",
            "游戏维护中，详情请留意公告",
            "临时维护中，请耐心等待，为您带来的不便我们深表歉意",
            "服务器尚未开启，请稍后尝试",
            "网络波动，请稍后重试",
            "版本更新中，请耐心等待版本更新结束",
        },
         new string[] {
            "",
            "游戏维护中，详情请留意公告",
            "临时维护中，请耐心等待，为您带来的不便我们深表歉意",
            "服务器尚未开启，请稍后尝试",
            "网络波动，请稍后重试",
            "版本更新中，请耐心等待版本更新结束",
        }
    };

	/// <summary>
	/// OtherInfo rows hold one multi-line notice, so only index 0 is valid.
	/// </summary>
	[NonSerialized]
	public static string[][] OtherInfo = new string[][] { 
        new string[] {
            "健康游戏公告\n抵制不良游戏    拒绝盗版游戏\n注意自我保护    谨防受骗上当\n适度游戏益脑    沉迷游戏伤身\n合理安排时间    享受健康生活"
        },
        new string[] {
            "健康游戏公告\n抵制不良游戏    拒绝盗版游戏\n注意自我保护    谨防受骗上当\n适度游戏益脑    沉迷游戏伤身\n合理安排时间    享受健康生活"
        }
    };

    /// <summary>
    /// LoginInfo rows hold ten entries, indices 0 to 9; index 9 is the version-too-low prompt
    /// asking for an update over Wi-Fi.
    /// </summary>
    [NonSerialized]
    public static string[][] LoginInfo = new string[][] { 
        new string[] {
            "快速游戏",
            "登录",
            "创建账号",
            "账号",
            "密码",
            "确认密码",
            "取消",
            "确认",
            "前往",
            "大侠您的版本过低,\n请在wifi网络下更新新版本!"
        },
        new string[] {
            "快速游戏",
            "登录",
            "创建账号",
            "账号",
            "密码",
            "确认密码",
            "取消",
            "确认",
            "前往",
            "大侠您的版本过低,\n请在wifi网络下更新新版本!"
        }
    };
}
