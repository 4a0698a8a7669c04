using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's "Game" scene as the example does, in frames of 0.02 s
static class Play
{
    static double now;

    public static GameMaster Round(int py = 24)
    {
        if (SceneManager.scenes.Count == 0)
        {
            SceneManager.scenes.Add(("Game", GameScene.Build));
        }
        StartMenuController.selectedPyId = py;
        StartMenuController.SelectedPyName = "Py " + py;
        SceneManager.LoadScene("Game");
        Frames(0.02f);
        return GameScene.master;
    }

    // keepUp holds the countdown full, as the player's catches do
    public static void Frames(float seconds, bool keepUp = false)
    {
        for (int frame = (int)System.Math.Round(seconds / 0.02f); frame > 0; frame--)
        {
            if (keepUp)
            {
                GameMaster.timeLeft = 22.5f;
            }
            Engine.Frame((float)(now += 0.02));
        }
    }

    public static int Count(string prefab) => Engine.objects.Count(o => o.name == prefab + "(Clone)");
}
