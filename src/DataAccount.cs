/*
 * Keeps login credentials and a per-install device ID in PlayerPrefs. The constructor restores all
 * three. On first run it creates a GUID in "N" form (32 hex digits, no hyphens) and saves it at
 * once, so the ID stays the same across later runs. SaveAccount writes back the current account,
 * password and macAddress.
 */
using System;
using UnityEngine;

/// <summary>
/// 账号: 账号、密码和设备ID保存在 PlayerPrefs
/// </summary>
public class DataAccount
{
    public string KEY_QUICK_LOGIN = "QUICK_LOGIN";

    public string account;
    public string password;
    /// <summary>
    /// 设备ID (第一次启动时生成); 快速登录后为游客账号
    /// </summary>
    public string macAddress;
    /// <summary>
    /// 0 要连接服务器, 1 已连接
    /// </summary>
    public int openType;
    public int accountID;

    public DataAccount()
    {
        account = PlayerPrefs.GetString("ACCOUNT", string.Empty);
        password = PlayerPrefs.GetString("PASSWORD", string.Empty);
        macAddress = PlayerPrefs.GetString("MAC_ADDRESS", string.Empty);
        if (macAddress == string.Empty)
        {
            macAddress = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("MAC_ADDRESS", macAddress);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 保存账号
    /// </summary>
    public void SaveAccount()
    {
        PlayerPrefs.SetString("ACCOUNT", account);
        PlayerPrefs.SetString("PASSWORD", password);
        PlayerPrefs.SetString("MAC_ADDRESS", macAddress);
        // Save writes the preferences out now rather than only on quit.
        PlayerPrefs.Save();
    }

    public void Destroy()
    {
    }
}
