using System.IO;
using UnityStandIn;

namespace DropDunk.Tests
{
    /// <summary>Each test starts on a fresh host world over its own empty data folder, with Random seeded.</summary>
    public static class TestWorld
    {
        public static string Reset(int seed = 1)
        {
            var folder = Path.Combine(Path.GetTempPath(), "DropDunkTests", Path.GetRandomFileName());
            Host.Reset(folder);
            UnityEngine.Random.InitState(seed);
            return folder;
        }
    }
}
