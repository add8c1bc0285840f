/*
 * Static access point to the framework's modules: config, scenes, shop and windows come straight
 * from HCommon, while each of auth, cross-promo and ads is resolved through HCommon.Module with
 * its private field passed by reference.
 */
using H.Common;
using H.Framework.Ads;
using H.Framework.Config;
using H.Framework.CrossPromo;
using H.Framework.Scenes;
using H.Framework.Windows;

namespace H.Framework
{
    public static class HFramework
    {
        private static AuthModule auth;
        private static CrossPromoModule crossPromo;
        private static AdsModule ads;

        public static ConfigModule Config => HCommon.Config;
        public static ScenesModule Scenes => HCommon.Scenes;
        public static ShopModule Economy => HCommon.Shop;
        public static AuthModule Auth => HCommon.Module(ref auth);
        public static CrossPromoModule CrossPromo => HCommon.Module(ref crossPromo);
        public static AdsModule Ads => HCommon.Module(ref ads);
        public static WindowsModule Windows => HCommon.Windows;
    }
}
