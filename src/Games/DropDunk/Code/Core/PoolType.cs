/*
 * Two pool modes, Ordered and Random.
 */
namespace H.Games.DropDunk.Code.Core
{
	public enum PoolType
	{
		Ordered,
		Random
	}
}
