/*
 * Asset holding a build date string that DeveloperConsole reads from Resources.
 */
using UnityEngine;

namespace H.Internal
{
    public class BuildDate : ScriptableObject
    {
        public string buildDate;
    }
}
