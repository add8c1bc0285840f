/*
 * Cloud-synced profile save with the sign-in flag, the player name and the current avatar, whose
 * merge prefers the local values.
 */
using System;
using H.Common;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    [Serializable]
    public class PlayerProfileSave : AbstractSaveData
    {
        [SerializeField] private bool isSignedIn;
        [SerializeField] private string playerName;
        [SerializeField] private string currentAvatar;

        /// <summary>
        /// Not local, so SaveModule uploads it when it is saved with localOnly false.
        /// </summary>
        public override bool IsLocal => false;

        public bool IsSignedIn
        {
            get { return isSignedIn; }
            set { isSignedIn = value; }
        }

        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value; }
        }

        public string CurrentAvatar
        {
            get { return currentAvatar; }
            set { currentAvatar = value; }
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            var other = (PlayerProfileSave)mergeWith;
            // Signed in if either copy is.
            isSignedIn |= other.isSignedIn;
            // The local name wins unless it is null or empty, in which case the other copy's is
            // taken; the avatar follows the same rule.
            playerName = string.IsNullOrEmpty(playerName) ? other.playerName : playerName;
            currentAvatar = string.IsNullOrEmpty(currentAvatar) ? other.currentAvatar : currentAvatar;
        }

        public override void SaveLocally()
        {
            // true writes the file only, with no upload.
            HCommon.Save.SaveProfile(this, true);
        }
    }
}
