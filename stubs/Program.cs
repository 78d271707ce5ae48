// Stand-in servers for the hosts the client talks to (see README, "Stand-ins"). Not the real servers.
using System;

namespace JiHuaStubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                default:
                    Console.Error.WriteLine("usage: JiHuaStubs <command> ...");
                    return 2;
            }
        }
    }
}
