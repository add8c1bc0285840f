/*
 * Public fields for the result screen: banner and advanced-button switches with their counts, and
 * URL buttons that each hold a link, an image URL and an analytics tag.
 */
using System;
using System.Collections.Generic;
using H.Framework.Config;
using UnityEngine;

namespace H.Framework.Windows.Config
{
    [CreateAssetMenu(fileName = "ResultConfig.asset", menuName = "Dorrania/Config/Result Config")]
    public class ResultConfig : AbstractConfig
    {
        public bool resultBannerEnabled;
        public int currencyBannerShownCount;
        public bool advancedButtonsEnabled;
        public int gamesCountToAdvancedButtons;
        public List<UrlButtonData> advancedPlayerButtons = new List<UrlButtonData>();
    }

    [Serializable]
    public class UrlButtonData
    {
        public string url;
        public string imageUrl;
        public string analyticsTag;
    }
}
