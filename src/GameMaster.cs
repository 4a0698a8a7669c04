/*
 * Runs one round of the game scene: an intro fade, a swaying camera and background, a countdown
 * bar, a background that cycles through day, night and morning on a timer, and a spawning
 * coroutine whose stages get harder as time since the level loaded grows. Start copies the
 * selected id's leaderboard codes into the dreamlo component and starts the intro, which turns on
 * the player and then starts spawning. Each frame, Update handles pause, volume, sway, the
 * countdown and the background cycle. GameOver sets a static flag that Update and pauseGame read,
 * then fades in the game-over panel. SaveScore and LoadScore send and read scores through the
 * dreamlo web leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    /// <summary>
    /// This script control main parts of game. Background change, time and throws
    /// </summary>
    
    private string[] privateCodes = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", 
        "YOUR_DREAMLO_PRIVATE_CODE",
    };
    /// <summary>
    /// Both code arrays are indexed by the id chosen in the start menu, and Start copies the
    /// matching pair into dl, so each array must reach the largest id or that lookup throws.
    /// </summary>
    private string[] publicCodes = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", 
        "YOUR_DREAMLO_PUBLIC_CODE",
    };
    
    //Throw Items spawn management
    [Header("Throw items")]
    public float startWait;
    /// <summary>
    /// Bounds in seconds of the random pause between regular spawns; spawnWaves lowers them by 0.15
    /// at each of its first three stages.
    /// </summary>
    public float spawnMax;
    public float spawnMin;
    /// <summary>
    /// Flight time in seconds that aimedThrowTimer and FishJump solve for when they set launch
    /// velocities.
    /// </summary>
    public float timeTillHit;
    public GameObject[] objects;  /* objects that get spawned are in this list*/
    public GameObject player;
    /// <summary>
    /// One-shot flags so that each stage plays its cheer sound and cuts the spawn interval only
    /// once.
    /// </summary>
    bool jalluCheer = true;
    bool olutCheer1 = true;
    bool olutCheer2 = true;
    public AudioSource cheer;
    public GameObject aimedBottle;
    public GameObject fish;
    public GameObject seagull;
    //Rotate camera and background variables
    [Header("Rotate angle")]
    public GameObject c;
    public GameObject canvas;
    public GameObject background;
    /// <summary>
    /// Peak tilt in degrees of the camera and background sway; the sine of the clock swings the
    /// tilt between minus and plus this value.
    /// </summary>
    public float rotateAngle;
    //Countdown time variables
    [Header("Countdown time")]
    public static float timeLeft;
    public Image fill;
    //change background spawn management
    [Header("Wait to change background")]
    public float fullDayTime;  /* object spawn time in 24 hours */
    public GameObject backgroundlayer; /*Objects spawns as child in this location*/
    public GameObject day; 
    public GameObject night;
    public GameObject morning;
    public GameObject shipDay;
    public GameObject shipNight;
    //Game over objects
    [Header("gameover objects")]
    public GameObject startGameUI;
    public GameObject gameOverUI;
    public Text pyText;
    public Text phone; //These variables are input string values to add scores to leaderbord
    public Text finalScore;
    public Text plName;
    /// <summary>
    /// Read by Update and pauseGame and set by GameOver; Start clears it because static fields
    /// survive a scene reload.
    /// </summary>
    public static bool gameOverInformer = false;
    public Text ldNames;
    public Text ldScores; //These variables are used to load the leaderbord
    //menu objects
    [Header("menu objects")]
    public Slider volumeSlider;
    public Text volume;
    //Leaderbord variables and scores
    public dreamloLeaderBoard dl;
    private string playerName;
    private int playerScore;
    //Pause game
    [Header("Pause game")]
    public GameObject pauseMenu;
    public AudioSource horn;
    private string pyName;
    private int pyId;
    

    int randomizer;
    GameObject item;

    /// <summary>
    /// Stage flags for spawnWaves; each stops its stage's one-time burst or event from repeating on
    /// later loop passes.
    /// </summary>
    bool jalluLoppu;
    bool olutVahenee;
    bool olutLoppu;
    bool harbor;
    bool endTimes;
    bool fishTimes;
    bool seagullTimes;

    /// <summary>
    /// Starts at 0, which matches no case, so the first background check only moves the cycle to
    /// phase 1.
    /// </summary>
    int dayPhase;
    /// <summary>
    /// Time.time at which the next background change is due; it is 0 at start, so the first Update
    /// runs the check.
    /// </summary>
    float changeBg;
    SpriteRenderer[] sprites;
    SpriteRenderer[] sprites2;
    SpriteRenderer[] sprites3;

    bool paused = false;
    private void Start()
    {
        // The time scale is reset because a pause or the game-over fade can leave it at 0 before a
        // reload.
        Time.timeScale = 1;
        StartCoroutine(startGame());
        gameOverInformer = false;
        timeLeft = 22.5f;
        // Player input stays off until startGame finishes its intro fade.
        player.GetComponent<PlayerController>().enabled = false;

        pyText.text = StartMenuController.SelectedPyName;
        pyName = StartMenuController.SelectedPyName;
        pyId = StartMenuController.selectedPyId;

        dl.publicCode = publicCodes[pyId];
        dl.privateCode = privateCodes[pyId];

        Debug.Log(dl.publicCode);
    }
    /// <summary>
    /// Clears the flag so that later pauseGame calls, which run every frame, keep the time scale at
    /// 1.
    /// </summary>
    public void resumeGame()
    {
            paused = false;
            Time.timeScale = 1;
            GetComponent<AudioSource>().Play();
            pauseMenu.SetActive(false);
    }

    /// <summary>
    /// Runs every frame from Update, so the paused flag, not a single call, decides the time scale;
    /// after game over it does nothing, leaving the time scale to FadeGameOver.
    /// </summary>
    public void pauseGame()
    {
        if (!gameOverInformer)
        {
            if (paused)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }
    /// <summary>
    /// Hides the canvas for 0.2 seconds around the capture so the UI is left out of the screenshot;
    /// the waits use scaled time, so they stall while the time scale is 0.
    /// </summary>
    IEnumerator screencapture()
    {
        canvas.SetActive(false);
        yield return new WaitForSeconds(.2f);
        ScreenCapture.CaptureScreenshot("..//Screenshot//Kuvakaappaus.png");
        yield return new WaitForSeconds(.2f);
        canvas.SetActive(true);
        
    }
    private void Update()
    {
        pauseGame();

        // Escape toggles the flag, the menu and the music at once; the time scale follows on the
        // next frame's pauseGame call.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = !paused;
            if (paused)
            {
                GetComponent<AudioSource>().Pause();
                pauseMenu.SetActive(true);
            }
            else
            {
                GetComponent<AudioSource>().Play();
                pauseMenu.SetActive(false);
            }
        }
        GetComponent<AudioSource>().volume = volumeSlider.value;
        // Shows the slider as a percentage of 0.25: a value of 0.25 reads 100 and 0.125 reads 50.
        volume.text = (volumeSlider.value * 100/0.25f).ToString("0");

        

        // The sway uses the unscaled real-time clock, so it keeps moving while the game is paused;
        // after game over FadeGameOver takes the sway over.
        if (!gameOverInformer)
        {
            c.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * rotateAngle);
            background.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * rotateAngle);
        }

        // Scaled delta time stops the countdown while the game is paused; the bar shows the
        // fraction left of 22.5 seconds.
        timeLeft -= Time.deltaTime;
        fill.fillAmount = timeLeft / 22.5f;
        // The flag lets GameOver start only once, even though timeLeft stays negative on later
        // frames.
        if (timeLeft < 0 && !gameOverInformer)
        {
            GameOver();
        }

        // Each phase fades out the current scene layers and fades in the next over 1 second, with
        // a separate coroutine for every renderer.
        if (Time.time > changeBg)
        {
            changeBg = Time.time + fullDayTime / 3;
            var list = new List<SpriteRenderer>();
            switch (dayPhase)
            {
                case 1: //Day position
                        //Change to night
                    sprites = day.GetComponentsInChildren<SpriteRenderer>();
                    sprites2 = shipDay.GetComponentsInChildren<SpriteRenderer>();

                    // Day and day-ship renderers are merged so one loop fades both out; the
                    // two-parent FadeOut hides both parents once done.
                    list.Clear();
                    list.AddRange(sprites);
                    list.AddRange(sprites2);

                    sprites3 = list.ToArray();

                    foreach (SpriteRenderer MyRenderer in sprites3)
                    {
                        StartCoroutine(FadeOut(MyRenderer, 0f, 1f, day, shipDay));
                    }

                    sprites = night.GetComponentsInChildren<SpriteRenderer>();
                    sprites2 = shipNight.GetComponentsInChildren<SpriteRenderer>();

                    list.Clear();
                    list.AddRange(sprites);
                    list.AddRange(sprites2);

                    sprites3 = list.ToArray();

                    foreach (SpriteRenderer MyRenderer in sprites3)
                    {
                        StartCoroutine(FadeIn(MyRenderer, 1f, 1f, night, shipNight));
                    }
                    break;
                // Night gives way to morning, and the day ship fades back in while the night ship
                // fades out.
                case 2: // Night position
                    sprites = night.GetComponentsInChildren<SpriteRenderer>();
                    sprites2 = shipNight.GetComponentsInChildren<SpriteRenderer>();

                    list.Clear();
                    list.AddRange(sprites);
                    list.AddRange(sprites2);

                    sprites3 = list.ToArray();


                    foreach (SpriteRenderer MyRenderer in sprites3)
                    {
                        StartCoroutine(FadeOut(MyRenderer, 0f, 1f, night, shipNight));
                    }
                    sprites = morning.GetComponentsInChildren<SpriteRenderer>();
                    sprites2 = shipDay.GetComponentsInChildren<SpriteRenderer>();

                    list.Clear();
                    list.AddRange(sprites);
                    list.AddRange(sprites2);

                    sprites3 = list.ToArray();

                    foreach (SpriteRenderer MyRenderer in sprites3)
                    {
                        StartCoroutine(FadeIn(MyRenderer, 1f, 1f, morning,shipDay));
                    }
                    break;
                // Morning to day changes only the sky layers; the day ship was already faded in at
                // the night-to-morning change.
                case 3: // Morning position
                    sprites = morning.GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer MyRenderer in sprites)
                    {
                        StartCoroutine(FadeOut(MyRenderer, 0f, 1f, morning));
                    }
                    sprites = day.GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer MyRenderer in sprites)
                    {
                        StartCoroutine(FadeIn(MyRenderer, 1f, 1f, day));
                    }
                    //Change to day

                    break;
            }
            // Wraps after phase 3: 3 becomes 0 and then 1, so phases run 1, 2, 3, 1.
            if (dayPhase > 2)
            {
                dayPhase = 0;
            }
            dayPhase++;
        }
    }
    /// <summary>
    /// Lerps alpha from its current value to targetOpacity over duration seconds of scaled time.
    /// Lerp clamps its factor, so the last frame lands exactly on the target before both parents
    /// are hidden; every renderer's coroutine repeats the same SetActive calls.
    /// </summary>
    IEnumerator FadeOut(SpriteRenderer MyRenderer, float targetOpacity, float duration, GameObject timeofDay, GameObject timeofDay2)
    {
        float counter = 0;
        Color spriteColor = MyRenderer.color;
        float spriteOpacity = spriteColor.a;

        while (counter < duration)
        {
            
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(spriteOpacity, targetOpacity, counter / duration);

            MyRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alpha);

            yield return null;
        }
        timeofDay.SetActive(false);
        timeofDay2.SetActive(false);
    }
    /// <summary>
    /// Turns the parent on first so the fade can be seen, then raises alpha from its current value
    /// to targetOpacity the same way FadeOut lowers it.
    /// </summary>
    IEnumerator FadeIn(SpriteRenderer MyRenderer, float targetOpacity, float duration, GameObject timeofDay)
    {
        timeofDay.SetActive(true);
        float counter = 0;
        Color spriteColor = MyRenderer.color;
        float spriteOpacity = spriteColor.a;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(spriteOpacity, targetOpacity, counter / duration);

            MyRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alpha);

            yield return null;
        }
    }
    /// <summary>
    /// Single-parent FadeOut, used for the morning and day layers, which have no ship.
    /// </summary>
    IEnumerator FadeOut(SpriteRenderer MyRenderer, float targetOpacity, float duration, GameObject timeofDay)
    {
        float counter = 0;
        Color spriteColor = MyRenderer.color;
        float spriteOpacity = spriteColor.a;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(spriteOpacity, targetOpacity, counter / duration);
            MyRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alpha);

            yield return null;
        }
        timeofDay.SetActive(false);
    }
    /// <summary>
    /// Two-parent FadeIn that switches a scene layer and its ship on together.
    /// </summary>
    IEnumerator FadeIn(SpriteRenderer MyRenderer, float targetOpacity, float duration, GameObject timeofDay, GameObject timeofDay2)
    {
        timeofDay.SetActive(true);
        timeofDay2.SetActive(true);
        float counter = 0;
        Color spriteColor = MyRenderer.color;
        float spriteOpacity = spriteColor.a;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(spriteOpacity, targetOpacity, counter / duration);

            MyRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alpha);

            yield return null;
        }
    }
    /// <summary>
    /// Shows the game-over panel with the score. Over one second it then fades both panel images up
    /// to 0.95 alpha, eases the sway angle to 0 and slows the time scale from 1 to 0.
    /// </summary>
    IEnumerator FadeGameOver()
    {
        float counter = 0;
        
        gameOverUI.SetActive(true);
        finalScore.text = "Pisteet: " + PlayerController.points;
        while (counter < 1.3f)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(0, 0.95f, counter / 1f);
            float time = Mathf.Lerp(1, 0f, counter / 1f);
            float angle = Mathf.Lerp(rotateAngle, 0f, counter / 1f);
            c.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * angle);
            background.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * angle);
            gameOverUI.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(10f / 255f, 0f, 1f, alpha);
            gameOverUI.GetComponent<Image>().color = new Color(1f,1f,1f, alpha);
            Time.timeScale = time;

            yield return null;
        }
    }
    /// <summary>
    /// Stores the typed name behind a random prefix from 100 to 999 and '^', which FormatHighScores
    /// strips when it shows the board; the chosen id and the phone text are sent along with the
    /// score.
    /// </summary>
    public void SaveScore()
    {
        if (dl.publicCode == "")
        {
            Debug.LogError("You forgot to set the publicCode variable");
        }
        if (dl.privateCode == "")
        {
            Debug.LogError("You forgot to set the privateCode variable");
        }
        playerName = plName.text;
        playerScore = PlayerController.points;
        StartCoroutine(WriteScores(UnityEngine.Random.Range(100,1000).ToString() + "^" + playerName, playerScore, StartMenuController.selectedPyId, phone.text));

    }

    /// <summary>
    /// Sends the score through dreamlo's add request, which carries the private code in the URL
    /// path. Name and phone come from text fields, so they are URL-escaped in case they hold
    /// slashes or spaces.
    /// </summary>
    IEnumerator WriteScores(string name, int score, int py, string phone)
    {
        string url = "http://dreamlo.com/lb/" + dl.privateCode + "/add/" + UnityWebRequest.EscapeURL(name) + "/" + score + "/" + py + "/" + UnityWebRequest.EscapeURL(phone);
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error Uploading: " + www.error);
        }
        // Once the yield returns the request has finished, so it is disposed here.
        if (www.isDone)
        {
            www.Dispose();
        }
    }
    /// <summary>
    /// FormatHighScores appends rows, so both columns are cleared before the request to drop rows
    /// from an earlier load.
    /// </summary>
    public void LoadScore()
    {
        //Reset leaderbord text
        ldNames.text = "";
        ldScores.text = "";
        StartCoroutine(GetScores());
    }
    
    /// <summary>
    /// Reads the board with the public code in dreamlo's pipe format and fills the columns only
    /// when no error came back.
    /// </summary>
    IEnumerator GetScores()
    {
        UnityWebRequest www = UnityWebRequest.Get("http://dreamlo.com/lb/" + dl.publicCode + "/pipe/5");
        yield return www.SendWebRequest();

        if (string.IsNullOrEmpty(www.error))
        {
            FormatHighScores(www.downloadHandler.text);
        }
        else
        {
            Debug.Log("Error Downloading: " + www.error);
        }
    }
    /// <summary>
    /// Each non-empty line is one entry whose fields are split by '|': the first holds the stored
    /// name and the second the score. The name must contain '^', as SaveScore writes it, or
    /// entryName[1] throws; for '512^Player|40' the columns get 'Player' and '40'.
    /// </summary>
    void FormatHighScores(string textStream)
    {
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string entry in entries)
        {
            string[] entryInfo = entry.Split(new char[] { '|' });
            string name = entryInfo[0];
            string[] entryName = name.Split(new char[] { '^' });
            Debug.Log(entryName[1] + " " + entryInfo[1]);
            ldNames.text += entryName[1] + "\n";
            ldScores.text += entryInfo[1] + "\n";
        }
    }
    /// <summary>
    /// Uses the same request and cleanup steps as WriteScores, but with a URL built by the caller.
    /// </summary>
    IEnumerator delScore(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error Deleting: " + www.error);
        }
        if (www.isDone)
        {
            www.Dispose();
        }
    }
    /// <summary>
    /// Over about one second, fades the black start overlay to clear and ramps the sway angle from
    /// 0 up to rotateAngle; only then does it hand control to the player and start spawning.
    /// </summary>
    IEnumerator startGame()
    {
        
        float counter = 0;

        while (counter < 1.1f)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(1, 0f, counter / 1f);
            float angle = Mathf.Lerp(0, rotateAngle, counter / 1f);
            c.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * angle);
            background.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * angle);
            startGameUI.GetComponent<Image>().color = new Color(0f,0f,0f, alpha);
            yield return null;
        }
        startGameUI.SetActive(false);
        player.GetComponent<PlayerController>().enabled = true;

        StartCoroutine(spawnWaves());
    }
    /// <summary>
    /// The flag is set before the fade starts, so Update stops its own sway and pauseGame stops
    /// setting the time scale.
    /// </summary>
    public void GameOver()
    {
        gameOverInformer = true;
        StartCoroutine(FadeGameOver());
    }
    /// <summary>
    /// Reloads the same scene; Start then resets the static countdown, the flag and the time scale.
    /// </summary>
    public void restartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void QuitGame()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void ShutDown()
    {
        Application.Quit();
    }

    /// <summary>
    /// Picks one stage per pass from the time since the level loaded, checking the latest threshold
    /// first. After 22.5 s: a burst of objects[0], jumping fish, then regular spawns from index 1.
    /// After 45 s: a mixed burst, then regular spawns from index 2. After 67.5 s: a burst of
    /// objects[1] and seagulls. After 90 s: aimed throws. After 112.5 s: the horn and game over.
    /// Each burst takes 15 × 0.2 = 3 seconds before that pass's regular spawn.
    /// </summary>
    IEnumerator spawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        while (true)
        {
            // Default top-edge spawn point; each burst item draws its own x.
            Vector2 spawnPosition = new Vector2(Random.Range(-4.25f, 6.7f), 3.24f);
            Quaternion spawnRotation = Quaternion.identity;

            // Default pick over all prefabs, used before 22.5 seconds and after the 112.5-second
            // stage; the other stages overwrite it.
            randomizer = Random.Range(0, objects.Length);

            if (Time.timeSinceLevelLoad > 112.5f)
            {
                if (!harbor)
                {
                    horn.Play();
                    // The horn plays for 4 seconds of scaled time before the music stops and
                    // GameOver runs; harbor is set afterwards, so later passes skip this block.
                    yield return new WaitForSeconds(4f);
                    horn.Pause();
                    horn.Stop();
                    GetComponent<AudioSource>().Stop();
                    GameOver();
                }
                harbor = true;
            }else
            if (Time.timeSinceLevelLoad > 90f)
            {
                if (!endTimes)
                {
                    aimedThrow();
                }
                endTimes = true;
                randomizer = Random.Range(2, objects.Length); //Because there is no throws anymore, spawn only bugs
                
            }else
            if (Time.timeSinceLevelLoad > 67.5f)
            {
                if (!olutLoppu)
                {
                    if (olutCheer2)
                    {
                        spawnMax = spawnMax - 0.15f;
                        spawnMin = spawnMin - 0.15f;
                        cheer.Play();
                        olutCheer2 = false;
                    }
                    for (int i = 0; i < 15; i++) //spawns more beer per 25 secunds
                    {
                        spawnPosition = new Vector2(Random.Range(-4.25f, 6.7f), 3.24f);
                        spawnRotation = Quaternion.identity;
                        Instantiate(objects[1], spawnPosition, spawnRotation);
                        yield return new WaitForSeconds(.2f);
                    }
                }
                if (!seagullTimes)
                {
                    seagullFly();
                    
                }
                seagullTimes = true;
                olutLoppu = true;
                randomizer = Random.Range(2, objects.Length); //Because there is no throws anymore, spawn only bugs
            }
            else  
            if (Time.timeSinceLevelLoad > 45f)
            {
                if (!olutVahenee)
                {
                    if (olutCheer1) //One cheer sound to olut and jallu so player doesnt get annoyed every second
                    {
                        spawnMax = spawnMax-0.15f;
                        spawnMin = spawnMin-0.15f;
                        cheer.Play();
                        olutCheer1 = false;
                    }
                    for (int i = 0; i < 15; i++) //spawn olut per 23 secunds
                    {
                        spawnPosition = new Vector2(Random.Range(-4.25f, 6.7f), 3.24f);
                        spawnRotation = Quaternion.identity;
                        // Random.Range with ints excludes the upper bound, so this picks index 0
                        // or 1.
                        randomizer = Random.Range(0, 2);
                        Instantiate(objects[randomizer], spawnPosition, spawnRotation);
                        yield return new WaitForSeconds(.2f);
                    }
                }
                    olutVahenee = true;
                    // Regular picks from index 2 upward need objects to hold at least three
                    // prefabs; with exactly two, Range(2, 2) returns 2 and the lookup throws.
                    randomizer = Random.Range(2, objects.Length); //Spawn throws
            }else
            if (Time.timeSinceLevelLoad > 22.5f)
            {
                if (!jalluLoppu)
                {
                    if (jalluCheer)
                    {
                        // Interval example: with spawnMin 1 and spawnMax 2, the cuts at 22.5, 45
                        // and 67.5 seconds leave 1 to 1.85, then 0.85 to 1.7, then 0.7 to 1.55
                        // seconds.
                        spawnMax = spawnMax - 0.15f;
                        cheer.Play();
                        jalluCheer = false;
                    }
                    for (int i = 0; i < 15; i++) //Spawns more jallu in first 23 seconds
                    {
                        spawnPosition = new Vector2(Random.Range(-4.25f, 6.7f), 3.24f);
                        spawnRotation = Quaternion.identity;
                        Instantiate(objects[0], spawnPosition, spawnRotation);
                        yield return new WaitForSeconds(.2f);
                    }
                }
                if (!fishTimes)
                {
                    JumpingFish();
                }
                fishTimes = true;
                jalluLoppu = true;
                randomizer = Random.Range(1, objects.Length); //4 souds and 1 jallu
            }
            // Every pass ends with one regular spawn and a random wait between spawnMin and
            // spawnMax.
            item = objects[randomizer];
            Instantiate(item, spawnPosition, spawnRotation);
            //Time between item spawns
            yield return new WaitForSeconds(Random.Range(spawnMin, spawnMax));
        }
    }
    /// <summary>
    /// Each of these helpers starts a coroutine that calls the same helper again at its end, so one
    /// call begins an endless chain of launches.
    /// </summary>
    void aimedThrow()
    {
        StartCoroutine(aimedThrowTimer());
    }
    void JumpingFish()
    {
        StartCoroutine(FishJump());
    }
    void seagullFly()
    {
        StartCoroutine(Seagull());
    }

    IEnumerator aimedThrowTimer()
    {
        
        Vector2 startPos = new Vector2(Random.Range(-4.25f, 6.7f), 3.24f);
        float Range =  player.transform.position.x - startPos.x;
        // Solves the launch velocity so the bottle reaches the player's x after T = timeTillHit
        // seconds: vx = Range / T and vy = (dy + 4.905 × (T² + r)) / T, where dy is the height gap
        // and r is random from 0 to 0.5. The sign of Range cancels out in vy, and under a 9.81
        // pull the bottle ends 4.905 × r above the player. Example: T = 1, Range = 2, dy = −4, r =
        // 0 gives vx = 2 and vy = 0.905, so y after 1 s is 0.905 − 4.905 = −4.
        float angleToTan = Mathf.Atan((player.transform.position.y - startPos.y - (-.5f * 9.81f * (timeTillHit * timeTillHit+Random.Range(0f, .5f)))) / Range);
        float FullSpeed = Range / (Mathf.Cos(angleToTan) * timeTillHit); 
        float vx = FullSpeed * Mathf.Cos(angleToTan);
        float vy = FullSpeed * Mathf.Sin(angleToTan);
        GameObject obj = Instantiate(aimedBottle, startPos, Quaternion.identity);
        Rigidbody2D bodyObj = obj.GetComponent<Rigidbody2D>();
        bodyObj.velocity = new Vector2(vx, vy);
        // The next bottle comes after 0.5 to 1 seconds of scaled time.
        yield return new WaitForSeconds(Random.Range(0.5f,1f));
        aimedThrow();
    }
    IEnumerator FishJump()
    {
        Vector2 startPos = new Vector2(Random.Range(-5.5f, -3.05f), -2.94f);
        
        // The target x is a random point from −2 to 2, and the gap to it is doubled; the angle
        // below uses half the height gap to the player.
        float xRange = Random.Range(-2f, 2f) -startPos.x;
        float yRange = player.transform.position.y - startPos.y;
        xRange = xRange * 2;
        // Uses the same velocity solution as the aimed bottle: vx = xRange / T and vy = (yRange /
        // 2 + 4.905 T²) / T, so under a 9.81 pull the fish sits at start y + yRange / 2 after T
        // seconds. Example: start x −4, target 0, yRange 3 and T = 1 give xRange 8, vx 8 and vy
        // 6.405.
        float angleToTan = Mathf.Atan(((yRange/2)-(-.5f * 9.81f * (timeTillHit * timeTillHit))) / xRange);
        float FullSpeed = xRange / (Mathf.Cos(angleToTan) * timeTillHit);
        float vx = FullSpeed * Mathf.Cos(angleToTan);
        float vy = FullSpeed * Mathf.Sin(angleToTan);
        GameObject fish1 = Instantiate(fish, startPos, Quaternion.identity);
        Rigidbody2D fishBody = fish1.GetComponent<Rigidbody2D>();
        fishBody.velocity = new Vector2(vx, vy);

        yield return new WaitForSeconds(Random.Range(1f, 4f));
        JumpingFish();
    }
    IEnumerator Seagull()
    {
        // Seagulls enter from x −9 at a random height and are parented to backgroundlayer, so they
        // move with its transform.
        Vector2 startPos = new Vector2(-9f, Random.Range(-2f,2f));
        GameObject seagull1 = Instantiate(seagull, startPos, Quaternion.identity);
        seagull1.transform.parent = backgroundlayer.transform;
        yield return new WaitForSeconds(Random.Range(1f, 4f));
        seagullFly();
    }
}
