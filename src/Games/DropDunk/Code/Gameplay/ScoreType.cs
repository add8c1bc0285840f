/*
 * Score grades, ordered from PERFECT down to BAD.
 */
namespace H.Games.DropDunk.Code.Gameplay
{
	public enum ScoreType
	{
		PERFECT,
		GREAT,
		GOOD,
		BAD
	}
}
