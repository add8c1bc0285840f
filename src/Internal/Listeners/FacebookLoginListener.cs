/*
 * Singleton that reacts to each completed Facebook login by marking the saved profile as signed in
 * and, when the event's flag asks for it, granting the configured soft-currency bonus.
 */
using H.Common;
using H.Framework.Config;
using H.Framework.Utils;

namespace H.Internal.Listeners
{
    public class FacebookLoginListener : Singleton<FacebookLoginListener>
    {
        private void Awake()
        {
            HCommon.Social.OnLogInFBCompleted += ClaimReward;
            // Both handlers receive the same bool, and delegates run in subscription order, so the
            // reward is attempted before the profile is saved; SetSignIn ignores the value.
            HCommon.Social.OnLogInFBCompleted += SetSignIn;
        }

        private void ClaimReward(bool shouldClaimReward)
        {
            if(!shouldClaimReward)
            {
                return;
            }

            GameEconomyConfig economyConfig = HCommon.Config.GetGameConfig().EconomyConfig;
            if(economyConfig.FacebookLoginCurrencyBonus > 0)
            {
                HCommon.Shop.TryAddSoftCurrency(economyConfig.FacebookLoginCurrencyBonus);
            }
        }

        private void SetSignIn(bool isFirstTimeLogin)
        {
            var playerSave = HCommon.Save.GetProfile();
            playerSave.IsSignedIn = true;
            HCommon.Save.SaveProfile(playerSave, false);
        }

        private void OnDestroy()
        {
            if(GameController.IsQuitting)
            {
                return;
            }

            HCommon.Social.OnLogInFBCompleted -= ClaimReward;
            HCommon.Social.OnLogInFBCompleted -= SetSignIn;
        }
    }
}
