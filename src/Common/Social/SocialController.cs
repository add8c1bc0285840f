/*
 * Links the Facebook SDK and the game: sign-in and sign-out go through HFramework.Auth, and a
 * completed sign-in sends three Graph API requests for name, picture and age range. Each response
 * is parsed with MiniJSON and passed to the matching callback property. The age range is the
 * exception: it is bucketed and logged as an analytics event. A response with an error is dropped
 * and no callback is called.
 */
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;

using H.Common.Analytics;
using H.Framework;
using H.Internal;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace H.Common
{
    public class SocialController : MonoBehaviour, ISocialController
    {
        /// <summary>
        /// Age buckets chosen by OnFBGetAgeRange.
        /// </summary>
        const string TEEN = "teen";
        const string YOUNG_ADULT = "young_adult";
        const string ADULT = "adult";

        private UnityAction<string> onFBNameFetched = null;
        public UnityAction<string> OnFBNameFetched
        {
            get { return onFBNameFetched; }
            set { onFBNameFetched = value; }
        }

        private UnityAction<string> onFBImageFetched = null;
        public UnityAction<string> OnFBPictureFetched
        {
            get { return onFBImageFetched; }
            set { onFBImageFetched = value; }
        }

        private UnityAction<bool> onLogInFBCompleted = null;
        public UnityAction<bool> OnLogInFBCompleted
        {
            get { return onLogInFBCompleted; }
            set { onLogInFBCompleted = value; }
        }

        /// <summary>
        /// No local field: the handler lives on HFramework.Auth, so setting it here replaces the
        /// one Auth holds.
        /// </summary>
        public UnityAction OnSignOut
        {
            get { return HFramework.Auth.SignOutHandler; }
            set { HFramework.Auth.SignOutHandler = value; }
        }

        public void LogInFacebook()
        {
            HFramework.Auth.SignInFacebook();
        }

        public void FetchProfilePicture()
        {
            FB.API("/me?fields=picture.type(square).width(256).height(256)", HttpMethod.GET, OnFBGetPicture);
        }

        public void FetchProfileName()
        {
            FB.API("/me?fields=name", HttpMethod.GET, OnFBGetName);
        }

        public void FetchProfileAgeRange()
        {
            FB.API("me?fields=age_range", HttpMethod.GET, OnFBGetAgeRange);
        }

        public bool IsFBLoggedIn()
        {
            return HFramework.Auth.IsFBAuthenticated;
        }

        public void LogOutFacebook()
        {
            HFramework.Auth.SignOut();
        }

        void Awake()
        {
            HFramework.Auth.SignInFBHandler += OnFbSignInCompleted;
        }

        /// <summary>
        /// Sign-in handler registered in Awake. The three requests go out together and can answer
        /// in any order. The login callback runs right away without waiting for them, and setting
        /// IDType also saves the statistics.
        /// </summary>
        void OnFbSignInCompleted(bool firstTimeSignIn)
        {
            FetchProfileName();
            FetchProfilePicture();
            FetchProfileAgeRange();

            HInternal.Save.GetProfileStatisticsSave().IDType = AnalyticsConst.VALUE_FACEBOOK_ID;

            if (onLogInFBCompleted != null) onLogInFBCompleted(firstTimeSignIn);
        }


        void OnFBGetPicture(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error)) return;

            // Walks down through picture, then data, to reach url in the nested JSON.
            var resultData = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            resultData = resultData["picture"] as Dictionary<string, object>;
            resultData = resultData["data"] as Dictionary<string, object>;

            var imageURL = resultData["url"].ToString();

            if (onFBImageFetched != null) onFBImageFetched(imageURL);
        }

        void OnFBGetName(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error)) return;

            var resultData = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

            if (onFBNameFetched != null) onFBNameFetched(resultData["name"].ToString());
        }

        void OnFBGetAgeRange(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error)) return;

            var resultData = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            var ageRange = resultData["age_range"] as Dictionary<string, object>;
            // The value goes through ToString and int.Parse, so any numeric type the JSON parser
            // produced works; a missing min counts as 0.
            int minAge = ageRange.ContainsKey("min") ? int.Parse(ageRange["min"].ToString()) : 0;
            // Later checks override earlier ones: min 16 stays teen, 18 or 20 gives young_adult,
            // and 21 or more gives adult.
            string ageRangeCategory = TEEN;
            if (minAge >= 18)
                ageRangeCategory = YOUNG_ADULT;
            if (minAge >= 21)
                ageRangeCategory = ADULT;
            Dictionary<string, object> eventPayload = new Dictionary<string, object>()
            {
                {AnalyticsConst.PARAM_AGE_RANGE, ageRangeCategory}
            };
            // Sent only to the HBI, Firebase and AppsFlyer targets.
            HCommon.Analytics.LogCustomEvent(
                   new CustomEventData("fb_connect_age_range", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_OPTIONS,
                    AnalyticsConst.VALUE_FACEBOOK, eventPayload, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
        }

    }

}
