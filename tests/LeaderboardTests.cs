/*
 * Runs the Game scene through Play and drives GameMaster's save and load against an in-process
 * DreamloServer, reached by setting HttpClient.DefaultProxy so the game's requests go to the
 * loopback port. Each test sends console output into its own log, which Dispose restores, and
 * checks the board rows, the loaded leaderboard text or the logged messages.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The dreamlo stand-in runs in-process on a loopback port; the proxy setting points the game's requests at it
public class LeaderboardTests : IDisposable
{
    static readonly int port;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    static LeaderboardTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Port 0 lets the system pick a free port; the probe is stopped so the server can take
        // that port.
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        DreamloServer.Start(port, "YOUR_DREAMLO_PRIVATE_CODE", "YOUR_DREAMLO_PUBLIC_CODE");
    }

    public LeaderboardTests()
    {
        Console.SetOut(log);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public void Dispose() => Console.SetOut(console);

    static void RunUntil(Func<bool> done)
    {
        // Keeps frames running so the request coroutines can finish, and gives up after 10 s of
        // real time without failing; the assertion that follows reports the timeout.
        for (var clock = Stopwatch.StartNew(); !done() && clock.Elapsed.TotalSeconds < 10;)
        {
            Play.Frames(0.02f);
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void SavedScoresLoadBestFirstWithoutThePrefix()
    {
        var gm = Play.Round(24);
        var board = DreamloServer.boards["private/YOUR_DREAMLO_PRIVATE_CODE"];
        gm.plName.text = "Anna";
        gm.phone.text = "0401";
        PlayerController.points = 3;
        gm.SaveScore();
        RunUntil(() => board.Count == 1);
        // The stored row is name, score, seconds and text; the name carries three digits and a ^
        // before it, and seconds holds the py id 24.
        Assert.Matches(@"^\d{3}\^Anna\|3\|24\|0401$", string.Join("|", board.Values.Single()));
        gm.plName.text = "Bert";
        PlayerController.points = 9;
        gm.SaveScore();
        RunUntil(() => board.Count == 2);
        gm.LoadScore();
        RunUntil(() => gm.ldScores.text != "");
        Assert.Equal("Bert\nAnna\n", gm.ldNames.text);
        Assert.Equal("9\n3\n", gm.ldScores.text);
    }

    [Fact]
    public void PyWithoutCodesLogsTheForgottenCodes()
    {
        Play.Round(3).SaveScore();
        Assert.Contains("You forgot to set the publicCode variable", log.ToString());
        Assert.Contains("You forgot to set the privateCode variable", log.ToString());
    }

    [Fact]
    public void LoadWithoutServerLogsErrorDownloading()
    {
        // No listener is expected on loopback port 1, so the download fails.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        Play.Round(24).LoadScore();
        RunUntil(() => log.ToString().Contains("Error Downloading: "));
        Assert.Contains("Error Downloading: ", log.ToString());
    }
}
