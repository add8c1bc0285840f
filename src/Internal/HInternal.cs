/*
 * Static access for internal code: config, save and windows come from HCommon, and the avatars
 * module is resolved through HCommon.Module with its private field passed by reference.
 */
using H.Common;
using H.Framework.Config;
using H.Framework.PlayerSave;
using H.Framework.Windows;
using H.Internal.Avatars;

namespace H.Internal
{
    public static class HInternal
    {
        private static AvatarsModule avatars;

        public static ConfigModule Config => HCommon.Config;
        public static SaveModule Save => HCommon.Save;
        public static WindowsModule Windows => HCommon.Windows;
        public static AvatarsModule Avatars => HCommon.Module(ref avatars);
    }
}
