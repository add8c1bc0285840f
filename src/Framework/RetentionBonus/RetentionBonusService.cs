/*
 * Tracks when the current retention-gift countdown started. The start is stored in PlayerPrefs as
 * a seconds timestamp from DateTimeHelper and cached here as a DateTime. StartGiftTimer writes a
 * new stamp and clears the cache. GetTimePassed measures seconds from the cached or reloaded start
 * to now.
 */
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
            // DateTime.MinValue means not loaded yet. StartGiftTimer resets the cache to that
            // value so the next read reloads the stamp just written.
            if (giftStartDate != DateTime.MinValue) return giftStartDate;

            long startBonusTimestamp = 0;
            startBonusTimestamp = StartBonusTimestamp(startBonusTimestamp);
            if (startBonusTimestamp <= 0) return giftStartDate;

            giftStartDate = startBonusTimestamp.GetDate();
            return giftStartDate;
        }

        private static long StartBonusTimestamp(long startBonusTimestamp)
        {
            if (PlayerPrefs.HasKey(START_BONUS_TIMESTAMP))
                startBonusTimestamp = PlayerPrefs.GetInt(START_BONUS_TIMESTAMP);
            return startBonusTimestamp;
        }

        public int GetTimePassed()
        {
            DateTime lastDate = GetGiftStartDate();
            return (int) (DateTime.Now - lastDate).TotalSeconds;
        }

        public void StartGiftTimer(bool force)
        {
            // Without force, an existing stamp is kept. The module calls this with false on Awake
            // and with true after a claim.
            if (PlayerPrefs.HasKey(START_BONUS_TIMESTAMP) && !force)
                return;

            giftStartDate = default(DateTime);
            PlayerPrefs.SetInt(START_BONUS_TIMESTAMP, (int) DateTimeHelper.TimestampSeconds());
        }
    }
}
