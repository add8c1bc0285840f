/*
 * Kinds of game sound, from shots and hits to scores and kills.
 */
namespace H.Games.DropDunk.Code.Core
{
	public enum SoundType
	{
		Shot,
		PlayerHit,
		BasketHit,
		Score,
		ScorePerfect,
		HighScore,
		Collect,
		Kill
	}
}
