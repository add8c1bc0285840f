/*
 * Contract with a single Refresh method for pool objects.
 */
namespace H.Games.DropDunk.Code.Core
{
    public interface IPoolObject
    {
        void Refresh();
    }
}
