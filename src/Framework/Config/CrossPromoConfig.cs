/*
 * Asset settings for cross-promotion: toggles for the feature, its red button and two animations,
 * plus one promoted game and a backfill list, each game described by a name and URLs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "CrossPromoConfig.asset", menuName = "Dorrania/Config/Cross Promo Config")]
    public class CrossPromoConfig : AbstractConfig
    {
        [SerializeField] private bool isCrossPromoEnabled;
        [SerializeField] private bool redButtonEnabled;
        [SerializeField] private bool animationSlideInEnabled;
        [SerializeField] private bool animationIdleShakeEnabled;
        [SerializeField] private PromoGame promotedGame;
        /// <summary>
        /// Initialized so new assets start with an empty list rather than null.
        /// </summary>
        [SerializeField] private List<PromoGame> backfillPromoGames = new List<PromoGame>();

        public bool IsCrossPromoEnabled => isCrossPromoEnabled;
        public bool RedButtonEnabled => redButtonEnabled;
        public bool AnimationSlieInEnabled => animationSlideInEnabled;
        public bool AnimationIdleShakeEnable => animationIdleShakeEnabled;
        public PromoGame PromotedGame => promotedGame;
        public List<PromoGame> BackfillPromoGames => backfillPromoGames;
    }

    [Serializable]
    public class PromoGame
    {
        public string gameName;
        public string promoUrl;
        public string spriteUrl;
        public string resultButtonUpUrl;
        public string resultButtonDownUrl;

        /// <summary>
        /// Both result-button URLs must be non-empty; if one is set and the other blank, this
        /// returns false.
        /// </summary>
        public bool IsResultSet() => !string.IsNullOrEmpty(resultButtonUpUrl) && !string.IsNullOrEmpty(resultButtonDownUrl);
    }
}
