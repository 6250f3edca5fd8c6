// Stand-in for the caller's web page: WsClient ws://127.0.0.1:PORT/Path request.json
// sends the file's text as one message and prints the one reply.
using System;
using System.IO;
using System.Threading;
using WebSocketSharp;

namespace WsClient
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: WsClient ws://127.0.0.1:PORT/Path request.json");
                return 2;
            }
            string reply = Send(args[0], File.ReadAllText(args[1]), TimeSpan.FromMinutes(10));
            if (reply == null)
            {
                Console.Error.WriteLine("no reply");
                return 1;
            }
            Console.WriteLine(reply);
            return 0;
        }

        /// <summary>Sends one message and waits for the first reply (null if none came in time).</summary>
        public static string Send(string url, string message, TimeSpan timeout)
        {
            string reply = null;
            using (var done = new ManualResetEventSlim())
            using (var ws = new WebSocket(url))
            {
                ws.OnMessage += (s, e) => { reply = e.Data; done.Set(); };
                ws.OnClose += (s, e) => done.Set();
                ws.Connect();
                ws.Send(message);
                done.Wait(timeout);
            }
            return reply;
        }
    }
}
