/*
 * Shared string constants for analytics events, kept in one class so every caller spells keys and
 * values the same way; each is lowercase with underscores.
 */
namespace H.Common.Analytics
{
    public static class AnalyticsConst
    {
        /// <summary>
        /// The PARAM_ strings fit as keys of CustomEventData.AdditionalParameters, which
        /// LogCustomEvent prints as key=value, for example best_score=120.
        /// </summary>
        public const string PARAM_AGE_RANGE = "age_range";
        public const string PARAM_BEST_SCORE = "best_score";
        public const string PARAM_CATEGORY = "category";
        public const string PARAM_CHIPS = "chips";
        public const string PARAM_CROSS_PROMO_COLOR = "cross_promo_color";
        public const string PARAM_GAMES = "games";
        public const string PARAM_ID_TYPE = "id_type";
        public const string PARAM_ITEMID = "item_id";
        public const string PARAM_ITEM_VALUE = "item_value";
        public const string PARAM_PROMO_GAME = "promo_game";
        public const string PARAM_VALUE = "value";

        /// <summary>
        /// The VALUE_ strings fit the group, type or description slots of an event; three of them
        /// (rewarded, restart, death) match AdType names lowercased, while Currency has no
        /// counterpart.
        /// </summary>
        public const string VALUE_BUTTON = "button";
        public const string VALUE_CHALLENGE = "challenge";
        public const string VALUE_CONTINUE = "continue";
        public const string VALUE_CROSS_PROMO = "cross_promo";
        public const string VALUE_CROSS_PROMO_RESULT = "cross_promo_result";
        public const string VALUE_CUSTOM = "custom";
        public const string VALUE_DEATH = "death";
        public const string VALUE_FACEBOOK = "facebook";
        public const string VALUE_FACEBOOK_ID = "facebook_id";
        public const string VALUE_GAMEPLAY = "gameplay";
        public const string VALUE_GAME_END = "game_end";
        public const string VALUE_GIFTS_CLAIMED = "gifts_claimed";
        public const string VALUE_LAUNCH = "launch";
        public const string VALUE_MENU = "menu";
        public const string VALUE_MONETIZATION = "monetization";
        public const string VALUE_OFFLINE_ID = "offline_id";
        public const string VALUE_ONLINE_ID = "online_id";
        public const string VALUE_OPTIONS = "options";
        public const string VALUE_PAUSE = "pause";
        public const string VALUE_RESTART = "restart";
        public const string VALUE_RESULT = "result";
        public const string VALUE_RETENTION = "retention";
        public const string VALUE_REWARDED = "rewarded";
    }
}
