/*
 * Caches mail headers on the client and keeps two counters beside the list: newMailCount for
 * unread mail, and loadCount, which IsLoadOver compares with the list size. SaveMail adds headers
 * from a batch without duplicates, and NewMail puts a pushed mail at the front. DeleteMail,
 * MailRead, GetAward and SetMailHeadStatus find their entry by mailId. Destroy empties the list
 * and zeroes both counters.
 */
using VALBEZA;

using System.Collections.Generic;

public class DataMail
{
    public int newMailCount;
    public int loadCount;
    List<MailHead> mailList = new List<MailHead>();

    public DataMail()
    {
    }

    public void Destroy()
    {
        mailList.Clear();
        newMailCount = 0;
        loadCount = 0;
    }

    public void SaveMail(MailHead[] headArray)
    {
        for (int i = 0, max = headArray.Length; i < max;i++ )
        {
            SaveMail(headArray[i]);
        }
    }

    /// <summary>
    /// Skips a header whose mailId is already stored. Unlike NewMail, it appends at the end and
    /// changes neither counter.
    /// </summary>
    public void SaveMail(MailHead mailHead)
    {
        int i = 0;
        for (i = 0; i < mailList.Count; i++)
        {
            if (mailList[i].mailId== mailHead.mailId)
            {
                break;
            }
        }
        if (i == mailList.Count)
        {
            mailList.Add(mailHead);
        }
    }

    public void NewMail(MailHead mailHead)
    {
        mailList.Insert(0, mailHead);
        loadCount++;
        newMailCount++;
    }

    public void DeleteMail(int[] mailIds)
    {
        for (int i = 0; i < mailIds.Length;i++)
        {
            DeleteMail(mailIds[i]);
        }
    }

    /// <summary>
    /// loadCount drops by one for every id passed in, whether or not a matching mail is found.
    /// </summary>
    public void DeleteMail(int mailId)
    {
        loadCount--;
        for (int i = 0; i < mailList.Count; i++ )
            {
                if (mailList[i].mailId == mailId)
                {
                    mailList.RemoveAt(i);
                    break;
                }
            }
    }

    /// <summary>
    /// Returns false as soon as any mail not at status 2 has item counts that sum to something
    /// other than zero. Example: a status-0 mail whose items have counts 0 and 0 does not block;
    /// one with a count of 3 does.
    /// </summary>
    public bool IsGetAllAttachment()
    {
        for (int i = 0; i < mailList.Count; i++)
        {
            if (mailList[i].status != 2)
            {
                int itemCount = 0;
                for (int k = 0; k < mailList[i].itemList.Length; k++)
                {
                    itemCount += mailList[i].itemList[k].count;
                }
                if (itemCount != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public List<int> GetAllAttachment()
    {
        List<int> idList = new List<int>();
        for (int i = 0; i < mailList.Count; i++)
        {
            // Picks each mail not at status 2 that has any item entries, even entries whose counts
            // are all 0. Each picked mail at status 0 adds one to newMailCount, and GetAward takes
            // one off again when it collects that mail.
            if (mailList[i].status != 2 && mailList[i].itemList.Length != 0)
            {
                idList.Add(mailList[i].mailId);
                if (mailList[i].status == 0)
                {
                    newMailCount++;
                }
            }
        }
        return idList;
    }

    public bool IsMailReadAll()
    {
        for (int i = 0; i < mailList.Count; i++)
        {
            // Status 0 is the state that counts as unread here.
            if (mailList[i].status == 0)
            {
                return false;
            }
        }
        return true;
    }

    public MailHead[] GetAllMail()
    {
        return mailList.ToArray();
    }
    public int[] GetAllMailId()
    {
        List<int> idList = new List<int>();
        for (int i = 0; i < mailList.Count; i++)
        {
            idList.Add(mailList[i].mailId);
        }
        return idList.ToArray();
    }

    public bool IsLoadOver()
    {
        // Equals on an int compares values, so this is true exactly when the list size matches
        // loadCount.
        if (mailList.Count.Equals(loadCount))
        {
            return true;
        }
        return false;
    }

    public int GetMailLength()
    {
        return mailList.Count;
    }

    public void MailRead(MailHead mailHead)
    {
        for (int i = 0; i < mailList.Count; i++)
        {
            if (mailList[i].mailId == mailHead.mailId)
            {
                // Replaces the whole stored header with the one passed in.
                mailList[i] = mailHead;
                break;
            }
        }
    }

    public void GetAward(int[] mailIds)
    {
        for (int i = 0; i < mailIds.Length; i++)
        {
            // No break here, so every list entry with a matching id is handled.
            for (int j = 0; j < mailList.Count; j++)
            {
                if (mailList[j].mailId == mailIds[i] && mailList[j].status != 2 && mailList[j].itemList.Length>0)
                {
                    if(mailList[j].status == 0)
                    {
                        newMailCount--;
                    }
                    // Collecting items moves the mail to status 2, fully handled; an unread one
                    // no longer counts as new.
                    mailList[j].status = 2;
                }
            }
        }
    }
    
    public void SetMailHeadStatus(int mailId,int status)
    {
        for (int i = 0; i < mailList.Count;i++ )
        {
            if(mailList[i].mailId == mailId)
            {
                // Assigning status through the indexer compiles only because MailHead is a
                // reference type, so this changes the stored header. The value is narrowed to
                // sbyte.
                mailList[i].status = (sbyte)status;
                break;
            }
        }
    }
}
