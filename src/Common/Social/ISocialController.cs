/*
 * Facebook callbacks a social controller exposes: fetched name, fetched picture URL and login
 * success.
 */
using UnityEngine.Events;

namespace H.Common
{
    public interface ISocialController
    {
        UnityAction<string> OnFBNameFetched { get; set; }
        UnityAction<string> OnFBPictureFetched { get; set; }
        UnityAction<bool> OnLogInFBCompleted { get; set; }
    }
}
