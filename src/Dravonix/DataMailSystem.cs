/*
 * Keeps mails in a dictionary keyed by mail id, so adding a mail whose id is already present
 * replaces the old one. Updates by id do nothing for unknown ids. The count and overdue queries
 * walk all mails, using the time the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [System.Serializable]
    public class DataMailSystem
    {
        public SerializableDictionary<int, DataMail> mails = new SerializableDictionary<int, DataMail>();

        /// <summary>
        /// Excluded from XML so the mails are serialized only once, through the dictionary field.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<DataMail> Mails
        {
            get
            {
                return this.mails.Values;
            }
        }

        /// <summary>
        /// Replaces the whole set; when ids repeat in the input, the last mail with that id wins.
        /// </summary>
        public void SetAllMails(IEnumerable<DataMail> mails)
        {
            this.mails.Clear();
            foreach (DataMail mail in mails)
            {
                this.mails[mail.id] = mail;
            }
        }

        public void Add(DataMail mail)
        {
            this.mails[mail.id] = mail;
        }

        public void Remove(int mailid)
        {
            this.mails.Remove(mailid);
        }

        public void SetRead(int mailid)
        {
            if (this.mails.ContainsKey(mailid))
            {
                this.mails[mailid].isRead = true;
            }
        }

        /// <summary>
        /// Counts the mails for which HasNotification returns true.
        /// </summary>
        public int CountOfNotification()
        {
            int count = 0;
            foreach (DataMail mail in this.mails.Values)
            {
                if (mail.HasNotification())
                {
                    count++;
                }
            }
            return count;
        }

        public void ClearAttachment(int mailid)
        {
            if (this.mails.ContainsKey(mailid))
            {
                this.mails[mailid].ClearAttachment();
            }
        }

        public int CountOfOverdue(DateTime now)
        {
            int count = 0;
            foreach (DataMail mail in this.mails.Values)
            {
                if (mail.HasOverdue(now))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the ids in a new list, so a caller can pass them to Remove without changing
        /// mails while it is being enumerated.
        /// </summary>
        public List<int> GetOverdueMails(DateTime now)
        {
            List<int> list = new List<int>();
            foreach (DataMail mail in this.mails.Values)
            {
                if (mail.HasOverdue(now))
                {
                    list.Add(mail.id);
                }
            }
            return list;
        }
    }
}
