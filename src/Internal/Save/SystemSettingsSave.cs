/*
 * Sound and music toggles, both on by default, kept as a local save record (IsLocal is true) and
 * written through HInternal.Save.
 */
using H.Common;
using UnityEngine;

namespace H.Internal.Save
{
    public class SystemSettingsSave : AbstractSaveData
    {
        [SerializeField]
        public bool isSFXEnable = true;
        [SerializeField]
        public bool isMusicEnable = true;

        public override bool IsLocal => true;

        public override void MergeSave(AbstractSaveData mergeWith)
        {
        }

        public override void SaveLocally()
        {
            HInternal.Save.SaveSystemSettings(this, true);
        }
    }
}
