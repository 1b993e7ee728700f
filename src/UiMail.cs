/*
 * Mail page. AddMailItems appends one row per mail header under the template's parent, each named
 * with its mail id and stacked 100 units below the last. Clicking a row asks to read that mail,
 * and ReadMail shows the returned text. Get all requests every attachment the mail data reports.
 * Delete all sends every mail id, then removes the rows and clears the content.
 */
using System.Collections.Generic;
using VALBEZA;
using UnityEngine;

/// <summary>
/// 邮件页: 每封邮件一行(行以邮件ID命名), 点击读取内容; 一键领取附件和全部删除
/// </summary>
public class UiMail : MonoBehaviour
{
    public GameObject objItem;
    public UILabel labContent;
    public GameObject btnGetAll;
    public GameObject btnDeleteAll;

    private List<GameObject> itemList = new List<GameObject>();

    void Start()
    {
        UIEventListener.Get(btnGetAll).onClick = _getAll;
        UIEventListener.Get(btnDeleteAll).onClick = _deleteAll;
    }

    public void AddMailItems(MailHead[] heads)
    {
        for (int i = 0; i < heads.Length; i++)
        {
            GameObject item = NGUITools.AddChild(objItem.transform.parent.gameObject, objItem);
            item.name = heads[i].mailId.ToString();
            item.GetComponent<UILabel>().text = heads[i].title;
            // Position uses the current row count rather than i, so a later call continues below
            // existing rows. After 3 rows, the next goes to y -300.
            item.transform.localPosition = new Vector3(0f, -100f * itemList.Count, 0f);
            UIEventListener.Get(item).onClick = _itemClick;
            item.SetActive(true);
            itemList.Add(item);
        }
    }

    public void ReadMail(string mailContent)
    {
        labContent.text = mailContent;
    }

    private void _itemClick(GameObject item)
    {
        Main.sound.PlayBtnAudio();
        // The row name holds the mail id set in AddMailItems, parsed back here.
        Main.cmd.mail.ReadMail(int.Parse(item.name));
    }

    private void _getAll(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Main.cmd.mail.GetAward(Main.data.mail.GetAllAttachment().ToArray());
    }

    private void _deleteAll(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Main.cmd.mail.DeleteMail(Main.data.mail.GetAllMailId());
        // Rows are removed locally right after the delete request is sent, without waiting for a
        // reply.
        for (int i = 0; i < itemList.Count; i++)
        {
            NGUITools.Destroy(itemList[i]);
        }
        itemList.Clear();
        labContent.text = string.Empty;
    }
}
