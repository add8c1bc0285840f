/*
 * Holds the current AuthUser and keeps SaveModule in step when it changes: Facebook login moves
 * saves from the old uid to the new one, sign-out forgets them, and DeleteUser deletes the current
 * uid's saves. Listeners hear the outcomes through SignInFBHandler and SignOutHandler.
 */
using System;
using Facebook.Unity;
using H.Common;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework
{
    /// <summary>
    /// Holds only the uid; a new instance replaces it on every sign-in change.
    /// </summary>
    public class AuthUser
    {
        public AuthUser(string uid)
        {
            UId = uid;
        }

        public string UId { get; }
    }

    /// <summary>
    /// Signs the player in: anonymously with a uid kept in PlayerPrefs, or with Facebook (the uid becomes the account's
    /// and the saves are merged with the account's cloud copies).
    /// </summary>
    public class AuthModule : MonoBehaviour
    {
        private const string ANONYMOUS_UID_KEY = "anonymous_uid";
        private const string FACEBOOK_UID_PREFIX = "fb_";

        public UnityAction<bool> SignInFBHandler;
        public UnityAction SignOutHandler;

        private AuthUser currentUser;

        public AuthUser CurrentUser
        {
            get
            {
                // Reading CurrentUser before any SignIn signs in on the spot, so it never returns
                // null.
                if (currentUser == null)
                {
                    SignIn();
                }

                return currentUser;
            }
        }

        public string DeviceId
        {
            get
            {
                if (!PlayerPrefs.HasKey(ANONYMOUS_UID_KEY))
                {
                    // Created once per install and kept in PlayerPrefs as a 32-hex-digit GUID with
                    // no dashes ("N" format).
                    PlayerPrefs.SetString(ANONYMOUS_UID_KEY, Guid.NewGuid().ToString("N"));
                }

                return PlayerPrefs.GetString(ANONYMOUS_UID_KEY);
            }
        }

        public bool IsFBAuthenticated => FB.IsLoggedIn;

        public void SignIn()
        {
            // An existing Facebook session takes precedence over the device id.
            currentUser = new AuthUser(FB.IsLoggedIn ? FACEBOOK_UID_PREFIX + AccessToken.CurrentAccessToken.UserId : DeviceId);
        }

        public void SignInFacebook()
        {
            FB.LogInWithReadPermissions(new[] { "public_profile" }, OnFacebookLogin);
        }

        private void OnFacebookLogin(ILoginResult result)
        {
            // A missing token means the login did not complete; the current user and saves stay as
            // they were.
            if (result.AccessToken == null)
            {
                Debug.LogWarning("Facebook sign-in failed: " + result.RawResult);
                return;
            }

            // Captured before currentUser changes, so the saves are moved away from the uid that
            // was in use until now.
            var oldUid = currentUser == null ? DeviceId : currentUser.UId;
            currentUser = new AuthUser(FACEBOOK_UID_PREFIX + result.AccessToken.UserId);
            HCommon.Save.MoveSavesTo(oldUid, currentUser.UId);

            // Read after the move, so the flag reflects the merged profile.
            var firstTime = !HCommon.Save.GetProfile().IsSignedIn;
            if (SignInFBHandler != null)
            {
                SignInFBHandler(firstTime);
            }
        }

        public void SignOut()
        {
            FB.LogOut();
            currentUser = new AuthUser(DeviceId);
            HCommon.Save.ForgetSaves();
            if (SignOutHandler != null)
            {
                SignOutHandler();
            }
        }

        public void DeleteUser()
        {
            HCommon.Save.DeleteUserSaves(CurrentUser.UId);
        }
    }
}
