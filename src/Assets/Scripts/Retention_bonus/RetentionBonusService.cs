using System;
using H.Common.Utils;
using UnityEngine;

namespace H.Framework.RetentionBonus
{
    public class RetentionBonusService : MonoBehaviour
    {
        //PREFS
        private const string START_BONUS_TIMESTAMP = "timeBonusStamp_key";


        private DateTime giftStartDate;
        

        private DateTime GetGiftStartDate()
        {
            if (giftStartDate != DateTime.MinValue) return giftStartDate;

            long startBonusTicks = 0;
            startBonusTicks = StartBonusTicks(startBonusTicks);
            if (startBonusTicks <= 0) return giftStartDate;

            giftStartDate = startBonusTicks.GetDate();
            return giftStartDate;
        }

        private static long StartBonusTicks(long startBonusTicks)
        {
            if (PlayerPrefs.HasKey(START_BONUS_TIMESTAMP))
                startBonusTicks = PlayerPrefs.GetInt(START_BONUS_TIMESTAMP);
            return startBonusTicks;
        }

        public int GetTimePassed()
        {
            DateTime lastDate = GetGiftStartDate();
            return (int) (DateTime.Now - lastDate).TotalSeconds;
        }

        public void StartGiftTimer(bool force)
        {
            if (PlayerPrefs.HasKey(START_BONUS_TIMESTAMP) && !force)
                return;

            giftStartDate = default(DateTime);
            PlayerPrefs.SetInt(START_BONUS_TIMESTAMP, (int) DateTimeHelper.TimestampSeconds());
        }
    }
}
