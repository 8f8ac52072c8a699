// Stand-in for a MongoDB server: starts StandInServer on 127.0.0.1 (port from the first argument, default 27017)
// and serves until stopped. It covers only what the PELVIZO library's calls make the driver send.
using System;
using System.Threading;

namespace MongoStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 27017;
            using (var server = new StandInServer(port))
            {
                server.Start();
                Console.WriteLine("MongoStandIn: listening on 127.0.0.1:" + server.Port + " (a stand-in for MongoDB, in memory)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
