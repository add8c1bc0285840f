/*
 * Window kinds; each name is also the path under Resources "Windows/" from which WindowsModule
 * loads the prefab.
 */
namespace H.Framework.Windows
{
    public enum WindowType
    {
        AsyncLoader,
        CameraFlash,
        Settings,
        Leaderboards,
        InGameLeaderboards,
        Start,
        Pause,
        Continue,
        Result,
        Customization,
        InGameShop,
        Avatars
    }
}
