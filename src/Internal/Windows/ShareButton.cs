/*
 * Shares a screenshot through HCommon.Share.
 */
using H.Common;
using UnityEngine;

namespace H.Internal.Windows
{
    public class ShareButton : MonoBehaviour
    {
        public void Share()
        {
            HCommon.Share.ShareScreenshot();
        }
    }
}
