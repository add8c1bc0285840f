/*
 * Per-game asset that ConfigModule loads from Configs/Games by asset name, holding identity, share
 * text, UI colors, font, economy settings and an optional game-specific config, all read-only from
 * code.
 */
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameConfig.asset", menuName = "Dorrania/Config/Game Config")]
    public class GameConfig : AbstractConfig
    {
        [SerializeField] private string gameName;
        [SerializeField] private string startupSceneName;
        [SerializeField] private string shareText;

        /// <summary>
        /// Colors default to white for new assets.
        /// </summary>
        [Header("Colors")]
        [SerializeField] private Color topBarColor = Color.white;
        [SerializeField] private Color baseColor = Color.white;
        [SerializeField] private Color secondColor = Color.white;
        [SerializeField] private Color resultScreenColor = Color.white;
        [SerializeField] private Color retentionBonusColor = Color.white;

        [SerializeField] private Font font;
        /// <summary>
        /// ShopModule reads its VanityShop lists from this config.
        /// </summary>
        [SerializeField] private GameEconomyConfig economyConfig;
        /// <summary>
        /// Typed as the base class, so any AbstractConfig subclass asset fits here.
        /// </summary>
        [SerializeField] private AbstractConfig customConfig;

        public string GameName => gameName;
        public string StartupSceneName => startupSceneName;
        public string ShareText => shareText;
        public Color TopBarColor => topBarColor;
        public Color BaseColor => baseColor;
        public Color SecondColor => secondColor;
        public Color ResultScreenColor => resultScreenColor;
        public Color RetentionBonusColor => retentionBonusColor;
        public Font Font => font;
        public GameEconomyConfig EconomyConfig => economyConfig;
        public AbstractConfig CustomConfig => customConfig;
    }
}
