// 代替原生插件对本机的查询 (没有安卓/苹果设备): 系统语言取本机的区域设置, 是否装了微信取设置 WX_INSTALLED (1 为已装)
using System;
using System.Globalization;

/// <summary>
/// 本机信息: 系统语言, 是否装了微信
/// </summary>
public static class CheckIPV
{
    /// <summary>
    /// 0 简体(zh-CN), 1~3 繁体(zh-TW, zh-HK, zh-MO), 4 其他
    /// </summary>
    public static int GetLocalLanguage()
    {
        switch (CultureInfo.CurrentCulture.Name)
        {
            case "zh-CN": return 0;
            case "zh-TW": return 1;
            case "zh-HK": return 2;
            case "zh-MO": return 3;
        }
        return 4;
    }

    /// <summary>
    /// 设置 WX_INSTALLED 为 1 时算已安装
    /// </summary>
    public static bool IsWXAppInstalled()
    {
        return Environment.GetEnvironmentVariable("WX_INSTALLED") == "1";
    }
}
