/*
 * Synced save record that counts opened hub tutorials. Merging keeps the larger of the two counts,
 * and SaveLocally hands the record to HCommon.Save.
 */
using H.Common;
using UnityEngine;

namespace H.Internal.Save
{
    public class HubTutorialSettingsSave : AbstractSaveData
    {
        [SerializeField]
        private int openedTutorials;

        public int OpenedTutorials => openedTutorials;

        public void OpenTutorial()
        {
            openedTutorials++;
        }

        public override bool IsLocal => false;

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            var other = mergeWith as HubTutorialSettingsSave;
            // Taking the larger count means a merge never lowers progress. For example, local 2
            // and other 5 gives 5, while local 5 and other 2 stays 5.
            if (openedTutorials < other.openedTutorials)
            {
                openedTutorials = other.openedTutorials;
            }
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveGame(this, true);
        }
    }
}
