/*
 * Builds the per-player storage paths for the four settings records, each under
 * playerSaves/{uid}/settings/.
 */
namespace H.Internal.Save
{
    public static class SettingsSavePathBuilder
    {
        public static string BuildSystemSettingsPath(string uid)
        {
            // For example, uid abc gives playerSaves/abc/settings/systemSettings; the uid is
            // inserted exactly as given.
            return string.Format("playerSaves/{0}/settings/systemSettings", uid);
        }

        public static string BuildSocialSettingsPath(string uid)
        {
            return string.Format("playerSaves/{0}/settings/socialSettings", uid);
        }

        public static string BuildRemindersSettingsPath(string uid)
        {
            return string.Format("playerSaves/{0}/settings/remindersSettings", uid);
        }

        public static string BuildHubTutorialSettingsPath(string uid)
        {
            return string.Format("playerSaves/{0}/settings/hubTutorialSettings", uid);
        }
    }
}
