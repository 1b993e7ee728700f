/*
 * A popup whose label text is supplied whole by SetStarLabInfo; Start binds the close button, so a
 * click plays the button sound and destroys the popup's GameObject.
 */
using UnityEngine;

namespace DW
{
    /// <summary>
    /// 星级奖励弹框: 显示"已得星/下一档", 关闭时销毁
    /// </summary>
    public class UiStarReward : MonoBehaviour
    {
        public UILabel labStar;
        public GameObject btnCloseStar;

        void Start()
        {
            UIEventListener.Get(btnCloseStar).onClick = _close;
        }

        public void SetStarLabInfo(string text)
        {
            labStar.text = text;
        }

        private void _close(GameObject obj)
        {
            Main.sound.PlayBtnAudio();
            Destroy(gameObject);
        }
    }
}
