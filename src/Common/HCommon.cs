/*
 * Static entry point to the common modules: each property resolves its module into a cached field
 * on first use and hands back the same instance on later calls. Most go through Module; Social
 * repeats that logic by hand because Module needs a Component type and Social is typed by an
 * interface, while GameplayInterface defers to Singleton.
 */
using H.Common.Analytics;
using H.Framework.Config;
using H.Framework.Interstitial;
using H.Framework.Share;
using H.Framework.Utils;
using H.Framework.Windows;
using H.Framework.PlayerSave;
using H.Framework.RetentionBonus;
using H.Framework.Scenes;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// The framework's common modules. A module is the one in the scene, or one created on a persistent object;
    /// a destroyed module is found or created again.
    /// </summary>
    public static class HCommon
    {
        private static AppModule app;
        private static ConfigModule config;
        private static SaveModule save;
        private static ShopModule shop;
        private static GameController game;
        private static AudioModule audio;
        private static BaseAnalyticsController analytics;
        private static ISocialController social;
        private static LeaderboardsModule leaderboards;
        private static RetentionBonusModule retentionBonus;
        private static ScenesModule scenes;
        private static DevelopmentModule development;
        private static WindowsModule windows;
        private static InterstitialModule interstitial;
        private static ShareService share;

        public static AppModule App => Module(ref app);
        public static ConfigModule Config => Module(ref config);
        public static SaveModule Save => Module(ref save);
        public static ShopModule Shop => Module(ref shop);
        public static GameController Game => Module(ref game);
        public static AudioModule Audio => Module(ref audio);
        public static BaseAnalyticsController Analytics => Module(ref analytics);
        public static LeaderboardsModule Leaderboards => Module(ref leaderboards);
        public static RetentionBonusModule RetentionBonus => Module(ref retentionBonus);
        public static ScenesModule Scenes => Module(ref scenes);
        public static DevelopmentModule Development => Module(ref development);
        public static WindowsModule Windows => Module(ref windows);
        public static InterstitialModule Interstital => Module(ref interstitial);
        public static ShareService Share => Module(ref share);
        /// <summary>
        /// Not cached here: it returns whatever Singleton&lt;GameplayInterfaceController&gt; holds
        /// and is never created through Module.
        /// </summary>
        public static GameplayInterfaceController GameplayInterface => Singleton<GameplayInterfaceController>.GetInstance();

        public static ISocialController Social
        {
            get
            {
                // The cast to UnityEngine.Object makes == use Unity's check, so a destroyed
                // SocialController counts as null; a plain interface null test would miss that.
                if (social as Object == null)
                {
                    // Looks for an existing component implementing ISocialController, otherwise
                    // falls back to AddController with SocialController as the name.
                    social = GameObjectHelper.FindController<ISocialController, SocialController>()
                             ?? GameObjectHelper.AddController<ISocialController, SocialController>(nameof(SocialController));
                }

                return social;
            }
        }

        /// <summary>
        /// Because T is a Component, == here uses Unity's overload, so a destroyed module is
        /// resolved again; the type's name, for example "AudioModule", is passed to AddController.
        /// </summary>
        internal static T Module<T>(ref T module) where T : Component
        {
            if (module == null)
            {
                module = GameObjectHelper.FindController<T, T>() ?? GameObjectHelper.AddController<T, T>(typeof(T).Name);
            }

            return module;
        }
    }
}
