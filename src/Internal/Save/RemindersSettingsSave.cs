/*
 * Synced save record holding two reminder times and a reminder counter that starts at 1. The times
 * are stored as text through DateTimeParser, and the DateTime properties convert on every get and
 * set.
 */
using System;
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Save
{
    public class RemindersSettingsSave : AbstractSaveData
    {
        /// <summary>
        /// Empty or malformed text reads back as the current time, because StringToDate falls back
        /// to DateTime.Now.
        /// </summary>
        [SerializeField]
        private string signInReminderTime;

        [SerializeField]
        private string facebookLoginRemiderTime;

        [SerializeField]
        private int facebookLoginReminderCount = 1;

        /// <summary>
        /// Each read parses the stored string again, and each write replaces it with the formatted
        /// value.
        /// </summary>
        public DateTime SignInReminderTime
        {
            get
            {
                return DateTimeParser.StringToDate(signInReminderTime);
            }
            set
            {
                signInReminderTime = DateTimeParser.DateToString(value);
            }
        }

        public DateTime FacebookLoginRemiderTime
        {
            get
            {
                return DateTimeParser.StringToDate(facebookLoginRemiderTime);
            }
            set
            {
                facebookLoginRemiderTime = DateTimeParser.DateToString(value);
            }
        }

        public void SetNextFacebookLoginReminder()
        {
        }

        public override bool IsLocal => false;

        public override void MergeSave(AbstractSaveData mergeWith)
        {
        }

        public override void SaveLocally()
        {
            // This record is written through HInternal.Save's reminders method rather than
            // HCommon.Save.
            HInternal.Save.SaveRemindersSettings(this, true);
        }
    }
}
