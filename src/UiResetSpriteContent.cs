/*
 * Swaps the sprite's atlas for the shared static one at Start. The static atlas must be assigned
 * before any of these sprites start.
 */
using UnityEngine;

/// <summary>
/// 文字做成图片的精灵: 换成当前语言(简体或繁体)的图集
/// </summary>
public class UiResetSpriteContent : MonoBehaviour
{
    public static UIAtlas atlas;

    void Start()
    {
        GetComponent<UISprite>().atlas = atlas;
    }
}
