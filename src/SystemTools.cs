/*
 * Static helpers for time, text and numbers. They cover the Unix timestamp, mm:ss countdowns,
 * whole days in a second count, stripping NGUI color tags, checking integer text and extracting
 * digit runs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 常用工具方法
/// </summary>
public static class SystemTools
{
    /// <summary>
    /// 当前的Unix时间戳(秒)
    /// </summary>
    public static int GetSystemTimestamp()
    {
        // The 64-bit Unix seconds value is cast to int, which holds the current time range.
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 去掉NGUI的颜色标签, 得到纯文字
    /// </summary>
    public static string GetStr(string text)
    {
        // Removes six-hex-digit color tags and the [-] closing tag, so "[ff0000]Hi[-]" becomes
        // "Hi". Other bracketed text is kept.
        return Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", string.Empty);
    }

    public static bool IsInteger(string text)
    {
        // Accepts an optional leading minus and digits only. "-42" passes, while "+5", "" and
        // "4.0" fail. Length is not checked, so the digits may exceed int range.
        return Regex.IsMatch(text, @"^-?\d+$");
    }

    /// <summary>
    /// 倒计时文字 mm:ss
    /// </summary>
    public static string FormatTime(int seconds)
    {
        // Minutes are not wrapped into hours, so 125 gives "02:05" and 3600 gives "60:00".
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// 文字中出现的所有数字
    /// </summary>
    public static List<int> GetNumList(string text)
    {
        List<int> list = new List<int>();
        // Each run of digits becomes one number, so "a12b-3" gives [12, 3] and the minus is
        // dropped. int.Parse throws OverflowException on a run too large for int.
        foreach (Match m in Regex.Matches(text, @"\d+"))
        {
            list.Add(int.Parse(m.Value));
        }
        return list;
    }

    /// <summary>
    /// 秒数中的整天数
    /// </summary>
    public static int GetDayCountBySecond(int seconds)
    {
        // 86400 is the number of seconds in a day. Integer division drops the remainder, so 90000
        // gives 1.
        return seconds / 86400;
    }
}
