// Stand-in for the dreamlo leaderboard web service, on loopback: boards by private/public code pair,
// add/<name>/<score>/<seconds>/<text> with a private code, pipe/<n> with a public one.
// Arguments: the port, then each board's private and public code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

DreamloServer.Start(int.Parse(args[0]), args[1..]);
Console.WriteLine("dreamlo stand-in on port " + args[0]);
Thread.Sleep(Timeout.Infinite);

public static class DreamloServer
{
    // The rows by name, each board under its private and its public code
    public static Dictionary<string, Dictionary<string, string[]>> boards = new Dictionary<string, Dictionary<string, string[]>>();

    public static HttpListener Start(int port, params string[] codes)
    {
        for (int i = 0; i + 1 < codes.Length; i += 2)
        {
            boards["private/" + codes[i]] = boards["public/" + codes[i + 1]] = new Dictionary<string, string[]>();
        }
        // A proxied request carries the Host dreamlo.com: the wildcard takes it
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://+:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var answer = IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address) ? Answer(context.Request.Url.AbsolutePath.Split('/').Select(WebUtility.UrlDecode).ToArray()) : null;
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.Close(Encoding.UTF8.GetBytes(answer ?? "Unknown code"), false);
            }
        });
        return listener;
    }

    // Path: /lb/<code>/add/<name>/<score>/<seconds>/<text> or /lb/<code>/pipe/<n>
    static string Answer(string[] path)
    {
        lock (boards)
        {
            if (path.Length == 8 && path[3] == "add" && boards.TryGetValue("private/" + path[2], out var board))
            {
                if (!board.TryGetValue(path[4], out var row) || int.Parse(row[1]) < int.Parse(path[5]))
                {
                    board[path[4]] = path[4..];
                }
                return "OK";
            }
            if (path.Length == 5 && path[3] == "pipe" && boards.TryGetValue("public/" + path[2], out board))
            {
                return string.Concat(board.Values.OrderByDescending(r => int.Parse(r[1])).Take(int.Parse(path[4])).Select(r => string.Join("|", r) + "\n"));
            }
            return null;
        }
    }
}
