// The host's part, standing in for the Unity player: loads the "Game" scene and runs its frames in real time.
// Arguments: the py id and name, as the main menu would have chosen them. Keys: arrows move, Escape pauses,
// C resume, + and - volume, S save the score after game over, L leaderboard, R restart, M main menu, Q shut down.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// Without arguments the py id is 24 and the name "Py 24"; a non-numeric first argument makes
// int.Parse throw.
StartMenuController.selectedPyId = args.Length > 0 ? int.Parse(args[0]) : 24;
StartMenuController.SelectedPyName = args.Length > 1 ? args[1] : "Py " + StartMenuController.selectedPyId;
SceneManager.scenes.Add(("Game", GameScene.Build));
// LoadScene only queues the scene; the first Engine.Frame builds it, which is why master is read
// only after that call.
SceneManager.LoadScene("Game");
var clock = Stopwatch.StartNew();
float status = 0, release = 0;
string texts = "";
while (Application.isPlaying && SceneManager.GetActiveScene().name != "MainMenu")
{
    float now = (float)clock.Elapsed.TotalSeconds;
    // The console gives no key-up events, so an arrow holds the axis for 0.2 s from its last
    // press: after a press at 3.00 s it returns to 0 on the first frame after 3.20 s.
    if (now > release)
    {
        Input.axes["Horizontal"] = 0f;
    }
    Engine.Frame(now);
    var gm = GameScene.master;
    while (Console.KeyAvailable)
    {
        var key = Console.ReadKey(true);
        switch (key.Key)
        {
            case ConsoleKey.LeftArrow:
            case ConsoleKey.RightArrow:
                Input.axes["Horizontal"] = key.Key == ConsoleKey.LeftArrow ? -1f : 1f;
                release = now + 0.2f;
                break;
            case ConsoleKey.Escape:
                // Engine.Frame clears Input.pressed at its end, so Escape counts as pressed during
                // the next frame only.
                Input.pressed.Add(KeyCode.Escape);
                break;
            case ConsoleKey.C:
                gm.resumeGame();
                break;
            // Before game over, S falls through to default and, being neither + nor -, does
            // nothing.
            case ConsoleKey.S when GameMaster.gameOverInformer:
                Console.Write("Name: ");
                gm.plName.text = Console.ReadLine();
                Console.Write("Phone: ");
                gm.phone.text = Console.ReadLine();
                gm.SaveScore();
                break;
            case ConsoleKey.L:
                gm.LoadScore();
                break;
            case ConsoleKey.R:
                gm.restartGame();
                break;
            case ConsoleKey.M:
                gm.QuitGame();
                break;
            case ConsoleKey.Q:
                gm.ShutDown();
                break;
            default:
                if (key.KeyChar == '+' || key.KeyChar == '-')
                {
                    // Steps of 0.025 between 0 and 0.25 give ten steps across the range.
                    gm.volumeSlider.value = Math.Clamp(gm.volumeSlider.value + (key.KeyChar == '+' ? 0.025f : -0.025f), 0f, 0.25f);
                }
                break;
        }
    }
    if (now >= status)
    {
        status = now + 1f;
        var backgrounds = new[] { gm.day, gm.night, gm.morning }.Where(o => o.activeSelf).Select(o => o.name);
        // Prefabs are kept out of Engine.objects and only the items carry a Rigidbody2D, so items
        // counts live clones.
        Console.WriteLine($"time {Time.timeSinceLevelLoad:0.0} | left {GameMaster.timeLeft:0.0} | fill {gm.fill.fillAmount:0.00} | points {PlayerController.points}"
            + $" | paused {gm.pauseMenu.activeSelf} | time scale {Time.timeScale:0.00} | background {string.Join("+", backgrounds)}"
            + $" | camera {gm.c.transform.rotation.eulerAngles.z:0.00} | items {Engine.objects.Count(o => o.GetComponent<Rigidbody2D>() != null)} | volume {gm.volume.text}");
    }
    // Zip stops at the shorter of the two lists; the block is printed only when it differs from
    // the last one printed.
    var filled = $"py: {gm.pyText.text}\n{gm.finalScore.text}\nleaderboard:\n" + string.Concat(gm.ldNames.text.Split('\n').Zip(gm.ldScores.text.Split('\n'), (n, s) => n + " " + s + "\n"));
    if (filled != texts)
    {
        texts = filled;
        Console.Write(texts);
    }
    Thread.Sleep(15);
}
// The loop ends when Application.Quit clears isPlaying or a MainMenu load becomes active; that
// scene has no builder here, so nothing is built.
Console.WriteLine(Application.isPlaying ? "MainMenu loaded: the main menu is not part of this game" : "Shut down");
