// Stand-in for the cloud experiment-records server that CloudPlatform posts to: runs Server on the port given.
using System;
using System.Threading.Tasks;

namespace CloudPlatformServer
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project stubs/CloudPlatformServer -- PORT; ends on Enter, end of input or Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (Server server = Server.Start(port))
            {
                Console.WriteLine("Cloud platform stand-in listening on " + server.Url);
                Task.WaitAny(Task.Run(Console.ReadLine), server.WaitForShutdown());
            }
        }
    }
}
