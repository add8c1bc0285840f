/*
 * Target platform choices: none, Android or iOS.
 */
namespace H.Framework.Utils
{
    public enum Platform
    {
        None,
        Android,
        IOS
    }
}
