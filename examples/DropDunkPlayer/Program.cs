using System;
using UnityStandIn;

namespace DropDunkPlayer
{
    /// <summary>The Unity player's part: resets the host, loads the first scene and runs its frames.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Reset(args.Length > 0 ? args[0] : "PlayerData");
            Host.RegisterScene("Startup", () => { });
            Host.LoadScene("Startup");
            Host.Run(1f);
            Console.WriteLine("DropDunk player stopped.");
            return 0;
        }
    }
}
