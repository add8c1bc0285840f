/*
 * Sound names; AudioModule loads each as a clip from Resources at Sounds/<name>, for example
 * Sounds/Share.
 */
namespace H.Common
{
    public enum SFXType
    {
        Share
    }
}
