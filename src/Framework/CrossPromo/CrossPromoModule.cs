/*
 * Picks one game to cross-promote from the remote CrossPromoConfig and starts downloading its
 * sprites through CachedSpritesController. Start makes the choice, or GetPromoUrl and GetPromoGame
 * make it first while IsConfigured is still false. Setting PromotedGame flips IsConfigured. The
 * image callback stores the sprite, sets IsImageFetched and raises OnPromoImageFetched for UI that
 * subscribed before the download finished. When the promoted game also defines result-screen
 * buttons, their URL and two sprites fill ResultPromo. The remaining getters read the animation,
 * colour and enabled flags from the config on each call.
 */
using System;
using H.Common.Analytics;
using H.Common.Utils;
using H.Framework.Config;
using H.Framework.Utils;
using H.Internal.Listeners;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.CrossPromo
{
    public class CrossPromoModule : MonoBehaviour
    {
        /// <summary>
        /// Result-screen button data; IsSetup stays false until the URL and both sprites are set,
        /// for example while one of the two sprite downloads is still pending.
        /// </summary>
        [Serializable]
        public struct ResultPromoData
        {
            public Sprite buttonUpSprite;
            public Sprite buttonDownSprite;
            public string url;

            public bool IsSetup() =>
                !string.IsNullOrEmpty(url) && buttonDownSprite != null && buttonUpSprite != null;
        }

        public UnityAction<Sprite> OnPromoImageFetched { get; set; }
        public bool IsConfigured { get; private set; }
        public bool IsImageFetched { get; private set; }

        private PromoGame promoGame;
        private PromoGame PromotedGame
        {
            get => promoGame;
            set
            {
                promoGame = value;
                IsConfigured = true;
            }
        }

        private Sprite promoImage;
        private Sprite PromoImage
        {
            get => promoImage;
            set
            {
                promoImage = value;
                IsImageFetched = true;
            }
        }

        private ResultPromoData resultPromo;
        /// <summary>
        /// Returns a copy of the struct, so a caller holds a snapshot that later sprite callbacks
        /// do not change.
        /// </summary>
        public ResultPromoData ResultPromo => resultPromo;

        private static CrossPromoConfig CrossPromoConfig => HFramework.Config.GetConfig<CrossPromoConfig>();

        private void Start() => 
            GetPromoFromConfig(CrossPromoConfig);

        private void GetPromoFromConfig(CrossPromoConfig crossPromoConfig)
        {
            var currentGameName = HFramework.Config.CurrentGameConfig.GameName;

            // The configured game is used unless it is the game currently running; in that case a
            // backfill game is drawn instead.
            if(crossPromoConfig.PromotedGame.gameName != currentGameName)
            {
                SetupPromotedGame(crossPromoConfig.PromotedGame);
                return;
            }

            // With no backfill games nothing is assigned and IsConfigured stays false, so the next
            // GetPromoUrl or GetPromoGame call repeats this selection.
            if(crossPromoConfig.BackfillPromoGames.Count == 0)
            {
                return;
            }

            // Random.Range with int bounds excludes the upper bound, so with 3 backfill games the
            // index is 0, 1 or 2.
            var randomPromoGame = 
                crossPromoConfig.BackfillPromoGames[UnityEngine.Random.Range(0, crossPromoConfig.BackfillPromoGames.Count)];

            SetupPromotedGame(randomPromoGame);
        }

        private void SetupPromotedGame(PromoGame newPromotedGame)
        {
            PromotedGame = newPromotedGame;
            StartFetchingImage(PromotedGame.spriteUrl);

            if(!PromotedGame.IsResultSet())
            {
                return;
            }

            resultPromo.url = newPromotedGame.promoUrl;
            StartFetchingResultImages(PromotedGame.resultButtonDownUrl, PromotedGame.resultButtonUpUrl);
        }

        private void StartFetchingImage(string promotedGameSpriteUrl) =>
            Singleton<CachedSpritesController>.GetInstance().GetSprite(promotedGameSpriteUrl, PromoImageFetched, true);

        private void StartFetchingResultImages(string buttonDownUrl, string buttonUpUrl)
        {
            // The lambdas write into the resultPromo field itself, after its URL was set, so each
            // sprite lands in the stored struct whenever its download completes, in either order.
            Singleton<CachedSpritesController>.GetInstance()
                .GetSprite(buttonDownUrl, sprite => resultPromo.buttonDownSprite = sprite, true);
            
            Singleton<CachedSpritesController>.GetInstance()
                .GetSprite(buttonUpUrl, sprite => resultPromo.buttonUpSprite = sprite, true);
        }

        private void PromoImageFetched(Sprite sprite)
        {
            PromoImage = sprite;
            IsImageFetched = true;
            OnPromoImageFetched?.Invoke(sprite);
        }

        public string GetPromoUrl()
        {
            if(!IsConfigured)
            {
                GetPromoFromConfig(CrossPromoConfig);
            }
            return PromotedGame.promoUrl;
        }

        public Sprite GetPromoImage() => IsImageFetched ? PromoImage : null;
        public bool IsSlideInEnabled() => CrossPromoConfig.AnimationSlieInEnabled;
        public bool IsIdleShakeEnabled() => CrossPromoConfig.AnimationIdleShakeEnable;
        public bool IsRedButtonEnabled() => CrossPromoConfig.RedButtonEnabled;

        public string GetPromoGame()
        {
            if(!IsConfigured)
            {
                GetPromoFromConfig(CrossPromoConfig);
            }
            return PromotedGame.gameName;
        }
        
        public bool IsCrossPromoEnabled() => CrossPromoConfig.IsCrossPromoEnabled;
    }
}
