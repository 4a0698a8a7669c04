// The host's part, standing in for the Unity scene "Game": builds its objects in code, every public field of
// GameMaster wired. Art is a blank placeholder: an object with an empty SpriteRenderer.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the action registered for the "Game" scene; each load first clears Engine's objects and
/// then runs it, so every object here is made anew.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Replaced on every Build; Program and the tests read it only after a frame has run, since the
    /// load happens inside Engine.Frame.
    /// </summary>
    public static GameMaster master;

    static GameObject Sprite(string name, bool active)
    {
        var sprite = new GameObject(name);
        // Inactive backgrounds start both hidden and fully transparent (alpha 0), active ones
        // opaque.
        sprite.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, active ? 1f : 0f);
        sprite.SetActive(active);
        return sprite;
    }

    /// <summary>
    /// Each UI part gets its own object, which stays in Engine.objects and so belongs to the scene.
    /// </summary>
    static T Part<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // A prefab with a body and a trigger box; the thrown items also fly by ObjectBehaviour
    static GameObject Item(string name, float force)
    {
        // Prefab keeps the template out of Engine.objects, so it gets no Start, Update or physics;
        // only clones made by Instantiate, named with "(Clone)", run.
        var item = Engine.Prefab(name);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Rigidbody2D>();
        // The item has the body and a trigger box, which is what Physics needs to send
        // OnTriggerEnter2D against the player's plain, bodiless box.
        var box = item.AddComponent<Collider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        if (force > 0)
        {
            item.AddComponent<ObjectBehaviour>().force = force;
        }
        return item;
    }

    public static void Build()
    {
        var player = new GameObject("player");
        player.transform.position = new Vector3(0f, -2.5f, 0f);
        player.AddComponent<SpriteRenderer>();
        // With the player at y -2.5 and a 1.5 by 1 box, a 0.5 item overlaps it when its centre is
        // within 1 in x and 0.75 in y.
        player.AddComponent<Collider2D>().size = new Vector2(1.5f, 1f);
        player.AddComponent<PlayerController>().speed = 8f;

        var outside = new GameObject("Outside") { tag = "Outside" };
        outside.transform.position = new Vector3(0f, -10f, 0f);
        var bounds = outside.AddComponent<Collider2D>();
        // The box spans x -30 to 30 and y -14 to -6; an item's centre is inside the overlap test
        // once it is below y -5.75, that is -10 plus 4 plus 0.25.
        bounds.size = new Vector2(60f, 8f);
        bounds.isTrigger = true;

        var gameOverUI = Part<Image>("gameOverUI").gameObject;
        Part<Image>("gameOverPanel").transform.parent = gameOverUI.transform;
        gameOverUI.SetActive(false);
        var pauseMenu = new GameObject("pauseMenu");
        pauseMenu.SetActive(false);
        var seagull = Engine.Prefab("seagull");
        seagull.AddComponent<SpriteRenderer>();

        var gameMaster = new GameObject("GameMaster");
        gameMaster.AddComponent<AudioSource>().Play();
        master = gameMaster.AddComponent<GameMaster>();
        master.startWait = 1f;
        master.spawnMin = 0.6f;
        master.spawnMax = 1.2f;
        master.timeTillHit = 1.2f;
        master.objects = new[] { Item("jallu", 6f), Item("olut", 6f), Item("bug1", 6f), Item("bug2", 6f) };
        master.player = player;
        master.cheer = Part<AudioSource>("cheer");
        master.aimedBottle = Item("aimedBottle", 0f);
        master.fish = Item("fish", 0f);
        master.seagull = seagull;
        master.c = new GameObject("camera");
        master.canvas = new GameObject("canvas");
        master.background = new GameObject("background");
        master.rotateAngle = 3f;
        master.fill = Part<Image>("fill");
        master.fullDayTime = 30f;
        master.backgroundlayer = new GameObject("backgroundlayer");
        master.day = Sprite("day", true);
        master.night = Sprite("night", false);
        master.morning = Sprite("morning", false);
        master.shipDay = Sprite("shipDay", true);
        master.shipNight = Sprite("shipNight", false);
        master.startGameUI = Part<Image>("startGameUI").gameObject;
        master.gameOverUI = gameOverUI;
        master.pyText = Part<Text>("pyText");
        master.phone = Part<Text>("phone");
        master.finalScore = Part<Text>("finalScore");
        master.plName = Part<Text>("plName");
        master.ldNames = Part<Text>("ldNames");
        master.ldScores = Part<Text>("ldScores");
        master.volumeSlider = Part<Slider>("volumeSlider");
        // 0.25 is also the top of the range that Program's + and - keys clamp to.
        master.volumeSlider.value = 0.25f;
        master.volume = Part<Text>("volume");
        master.dl = Part<dreamloLeaderBoard>("dreamlo");
        master.pauseMenu = pauseMenu;
        master.horn = Part<AudioSource>("horn");
    }
}
