// Stand-in for the tour/account back end and the update-file host: runs TourServer on the loopback port given on the command line (default 5005) until killed.
using System;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        TourServer server = new TourServer();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 5005);
        Console.WriteLine(server.BaseUrl);
        Thread.Sleep(Timeout.Infinite);
    }
}
