/*
 * Runs a stair-hopping ball game. On start it restores the vibrate and music settings, the skin
 * and the saved player data, then starts an endless loop that spawns side objects and builds the
 * first stairs. During a run, AwardScore and BallCollected update the score texts and the
 * PlayerPrefs high score, and CreatePlatform adds stairs ahead of the player, each found again by
 * its orderNum through GetStair. Lose freezes the player and stores the time scale as text so
 * KeepPlayingRoutine can restore it after a countdown, and RestartGame tears the level down and
 * rebuilds it. Currency and the no-ads flag live in playerInfo, which AddGems, SubtractGems and
 * RemoveAds save under the "PlayerInfo" ES3 key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    #region Variables
    [Header("Platform Setup")]
    public GameObject obstacle;
    public GameObject colorBall;
    public GameObject platformPrefab;
    public GameObject player;
    /// <summary>
    /// Filled in creation order. DestroyPlatform reads it by position, so RestartGame replaces it
    /// with an empty list after destroying the old stairs.
    /// </summary>
    public List<PlatformScript> Platforms = new List<PlatformScript>();
    public List<Material> currentColors;
    public List<Material> PlatformMaterials;
    public Material currentPlatformMat;

    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI mainMenuHighScore;

    [SerializeField]
    private List<TextMeshProUGUI> currentScoreTexts;
    [SerializeField]
    private List<TextMeshProUGUI> highScoreTexts;
    [SerializeField]
    private List<TextMeshProUGUI> currencyTexts;
    /// <summary>
    /// Score of the current run, set back to 0 by RestartGame.
    /// </summary>
    public int score = 0;
    public bool canStartGame = true;
    [SerializeField]
    public float timeStep = 0.01f;
    public bool isPlaying = false;
    public bool changePlatformColor = true;
    [SerializeField]
    private Animator UiAnim;
    [SerializeField]
    private Animator settingsAnim;
    [SerializeField]
    private GameObject shopViewGo;
    [SerializeField]
    public SaveInfo playerInfo;
    /// <summary>
    /// BallCollected uses it to raise the pitch of the collect sound. StartGame sets it to 1 and
    /// RestartGame sets it to 0.
    /// </summary>
    public int consecutiveCollection = 0;

    [SerializeField]
    [Header("Audio Setup")]
    [Space(10)]
    private AudioSource ballCollectedAudio;
    [SerializeField]
    public AudioSource jumpSound;
    [SerializeField]
    public AudioSource bonusCollectSound;
    [SerializeField]
    public AudioSource loseSound;
    [SerializeField]
    public AudioSource highScoreSound;
    [SerializeField]
    public AudioSource unlockSound;
    [SerializeField]
    public AudioSource iapSound;
    [SerializeField]
    public AudioSource newGameSound;

    [Header("SideObject Setup")]
    [SerializeField]
    private GameObject sideObjectSpawner1;
    [SerializeField]
    private GameObject sideObjectSpawner2;
    [SerializeField]
    private GameObject sideObjectsPrefab;
    [SerializeField]
    private List<GameObject> sideObjectList = new List<GameObject>();

    /// <summary>
    /// Set by Awake to the first GameManager that wakes.
    /// </summary>
    [SerializeField]
    public static GameManager instance;
    /// <summary>
    /// Time.timeScale at the moment of Lose, kept as text and parsed back when KeepPlayingRoutine
    /// ends.
    /// </summary>
    private string tempTimeScale;

    /// <summary>
    /// Base index for KeepPlayingRoutine, which clears and re-spawns stairs relative to it.
    /// </summary>
    public int lastStairJumpedOn = 0;
    [SerializeField]
    private GameObject keepPlayingBtnGo;
    [SerializeField]
    public Material standartMat;
    [SerializeField]
    private TextMeshProUGUI keepPlayingCounter;

    #region Settings

    // Vibrate
    private bool vibrate = true;

    [Header("Settings Setup")]
    [SerializeField]
    private GameObject musicToggle;
    [SerializeField]
    private GameObject musicOn;
    [SerializeField]
    private GameObject musicOff;
    [SerializeField]
    private GameObject vibrateToggle;
    [SerializeField]
    private GameObject vibrateOn;
    [SerializeField]
    private GameObject VibrateOff;
    [SerializeField]
    private UnityEngine.Audio.AudioMixer masterAudioMixer;
    #endregion
    /// <summary>
    /// Set when AwardScore passes the stored high score. StartGame resets it, and Lose plays the
    /// high-score sound while it is set.
    /// </summary>
    bool beatHighScore = false;

    /// <summary>
    /// Counts StartGame calls. RestartGame shows an interstitial whenever it is a multiple of 3, so
    /// it shows after the 3rd and 6th start, and also at 0 before any start.
    /// </summary>
    int gameThisSession = 0;

    #endregion
    #region Awake

    /// <summary>
    /// A second instance removes only this component with Destroy(this), not its GameObject, and
    /// leaves the existing singleton in place.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        } else
        {
            Debug.Log("Found Another GameManager.");
            Destroy(this);
        }
    }

    #endregion

    #region PlayerData

    /// <summary>
    /// If the key is missing, playerInfo keeps the value serialized on the component.
    /// </summary>
    public void LoadPlayerData()
    {
        if (ES3.KeyExists("PlayerInfo"))
        {
            playerInfo = ES3.Load<SaveInfo>("PlayerInfo");
        }
    }

    #endregion


    #region Start

    private void Start()
    {
        newGameSound.Play();

        // Vibrate
        if (ES3.KeyExists("Vibrate"))
        {
            vibrate = ES3.Load<bool>("Vibrate");
            Debug.Log(" Vibrate : " + vibrate);
            if (vibrate)
            {
                EnableVibrate();
            }
            else
            {
                DisableVibrate();
            }
        }
        else
        {
            EnableVibrate();
            vibrate = true;
        }

        // Music
        if (ES3.KeyExists("Audio"))
        {
            Debug.Log(" Music : " + ES3.Load<bool>("Audio"));
            if (ES3.Load<bool>("Audio"))
            {
                MusicOn();
            }
            else
            {
                MusicOff();
            }
        }
        else
        {
            MusicOn();
        }

        Application.targetFrameRate = 60;
        CheckIfSkinSelected();
        // Must come before UpdateScores, which reads playerInfo.currency into the currency texts.
        LoadPlayerData();
        UpdateScores();

        StartCoroutine(BeginSpawnSideObjects());
        scoreText.text = "Score : " + score.ToString() + "\nHigh Score : " + (PlayerPrefs.GetInt("HighScore"));
        mainMenuHighScore.text = "<sprite index=0> " + (PlayerPrefs.GetInt("HighScore"));
        player.GetComponent<PlayerBall>().ChangeColor();
        GenerateLevel();
        UpdateScores();
        SendAnalyticsEvent("App Launched");
    }

    /// <summary>
    /// N deletes every PlayerPrefs entry and the ES3 save file. C rolls a new platform color for
    /// all stairs.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            PlayerPrefs.DeleteAll();
            ES3.DeleteFile();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            SetRandomPlatformColor();
        }
    }

    

    #endregion

    #region Create Environment

    #region Create Side Objects

    /// <summary>
    /// Spawns one object at the first spawner, waits 2 s, spawns one at the second, waits 2 s, then
    /// starts a fresh copy of itself. The result is one object every two seconds, alternating
    /// sides, without end. The int overload of Random.Range excludes its maximum, so the X tilt
    /// falls between -120 and -61 and Y and Z fall between 0 and 359. Each object goes into
    /// sideObjectList so ClearSideObjects can remove it.
    /// </summary>
    public IEnumerator BeginSpawnSideObjects()
    {
        float startTime = Time.time;
        GameObject sideObj = Instantiate(sideObjectsPrefab);
        sideObjectList.Add(sideObj);
        sideObj.transform.position = sideObjectSpawner1.transform.position;
        sideObj.transform.localEulerAngles = new Vector3(Random.Range(-120, -60), Random.Range(0, 360), Random.Range(0, 360));
        sideObj.GetComponent<MeshRenderer>().material.color = Random.ColorHSV();

        sideObj.transform.parent = null;

        yield return new WaitForSeconds(2f);

        sideObj = Instantiate(sideObjectsPrefab);
        sideObjectList.Add(sideObj);
        sideObj.transform.position = sideObjectSpawner2.transform.position;
        sideObj.transform.localEulerAngles = new Vector3(Random.Range(-120, -60), Random.Range(0, 360), Random.Range(0, 360));
        sideObj.GetComponent<MeshRenderer>().material.color = Random.ColorHSV();

        sideObj.transform.parent = null;

        yield return new WaitForSeconds(2f);

        // Each run ends after this call, so only one spawn chain is active per Start.
        StartCoroutine(BeginSpawnSideObjects());
    }

    #endregion

    #region Create Platform

    /// <summary>
    /// Offsets the index by 7 so the new stair lands seven steps ahead. For example, 3 becomes
    /// orderNum 10 at position (0, 5, 20). If any stair already has that orderNum, found by a full
    /// scene scan in GetStair, nothing is created.
    /// </summary>
    public void CreatePlatform(int index)
    {
        index += 7;
        if (GetStair(index))
        {
            return;
        }
        else
        {

            GameObject newPlatform = Instantiate(platformPrefab);
            newPlatform.transform.position = new Vector3(0, 0.5f * index, 2f * index);

            Platforms.Add(newPlatform.GetComponent<PlatformScript>());

            PlatformScript p = newPlatform.GetComponent<PlatformScript>();

            p.orderNum = index;
            p.ClearPlatform();

            // Random.Range(0, 100) returns 0 to 99. At time scale 1 the test is >= 90, a 10%
            // chance of a moving stair. At scale 2 it is >= 80, or 20%. At scale 10 or more every
            // stair moves.
            if (Random.Range(0, 100) >= 100 - (Time.timeScale * 10))
            {

                MovingPlatform m = newPlatform.AddComponent<MovingPlatform>();
                m.Setup(Random.Range((Time.timeScale / 4), (Time.timeScale / 2)), Random.Range(Time.timeScale / 2, Time.timeScale));
                m.Move();
            }

            // Rolls 15 to 99 give a normal stair (85%). The remaining 15% split evenly on a second
            // roll, about 7.5% each for the one-ball and moving-ball setups.
            if (Random.Range(0, 100) >= 15)
            {
                p.SetupNormalPlatform();
            }
            else
            {
                if (Random.Range(0, 100) >= 50)
                {

                    p.Setup1BallPlatform();
                }
                else
                {
                    p.SetupMovingBallPlatform();
                }
            }
            return;
        }


    }
    #endregion

    public void SwitchPlatformColor()
    {

    }

    #endregion

    #region Score Functions

    /// <summary>
    /// Whenever the run score exceeds the stored high score, it is written to PlayerPrefs and
    /// posted again. During a record run this happens on every award.
    /// </summary>
    public void AwardScore(int amount)
    {
        score += amount;
        scoreText.text = "Score : " + score.ToString() + "\nHigh Score : " + (PlayerPrefs.GetInt("HighScore"));
        if (score > PlayerPrefs.GetInt("HighScore"))
        {
            beatHighScore = true;
            PlayerPrefs.SetInt("HighScore", score);
            GooglePlayScript.instance.PostScore(score);
        }
        mainMenuHighScore.text = "<sprite index=0> " + (PlayerPrefs.GetInt("HighScore"));
        UpdateScores();
    }

    /// <summary>
    /// The parameter shadows the score field. Only the amount to add is passed on to AwardScore.
    /// </summary>
    public void BallCollected(int score)
    {
        AwardScore(score);

        if (consecutiveCollection > 0)
        {
            // Pitch rises by 1/20 per consecutive collection. For example, 5 gives 1.25 and 20
            // gives 2.
            ballCollectedAudio.pitch = 1 + (consecutiveCollection / 20f);
        }
        else
        {
            ballCollectedAudio.pitch = 1;
        }
        ballCollectedAudio.Play();
    }

    /// <summary>
    /// Needs playerInfo to be set, since every currency text reads playerInfo.currency.
    /// </summary>
    public void UpdateScores()
    {
        foreach(var text in currentScoreTexts)
        {
            text.text = score.ToString();
        }

        foreach(var text in highScoreTexts)
        {
            text.text = "<sprite index=0> " + PlayerPrefs.GetInt("HighScore").ToString();
        }

        foreach(var text in currencyTexts)
        {
            text.text = playerInfo.currency.ToString();
        }
    }

    #endregion

    #region Game Functions

    public void RestartGame()
    {
        consecutiveCollection = 0;
        Camera.main.GetComponent<CameraFollow>().isFollowing = true;

        // Destroyed stairs test false through Unity's object check, so entries already removed by
        // DestroyPlatform are skipped.
        for (int i = 0; i < Platforms.Count; i++)
        {
            if (Platforms[i])
            {
                Destroy(Platforms[i].gameObject);
            }
        }

        Platforms = new List<PlatformScript>();

        player.GetComponent<PlayerBall>().RestartGame();
        GenerateLevel();
        Camera.main.GetComponent<CameraFollow>().RestartLevel();

        score = 0;
        scoreText.text = "Score : " + score.ToString() + "\nHigh Score : " + (PlayerPrefs.GetInt("HighScore"));
        ClearSideObjects();

        // Uses the start count from StartGame, so the interstitial fires on restarts after every
        // third run.
        if (gameThisSession % 3 == 0)
        {
            AdManager.instance.ShowInterstitial();
        }
        newGameSound.Play();
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.BraleZa.StairsCrush");
    }

    /// <summary>
    /// Turns the player's Rigidbody back into a gravity-driven body, counts the run for the
    /// interstitial rule, and switches the UI animator to its Play state.
    /// </summary>
    public void StartGame()
    {
        beatHighScore = false;
        consecutiveCollection = 1;
        gameThisSession++;
        player.GetComponent<PlayerBall>().EnableMovement();
        player.GetComponent<Rigidbody>().useGravity = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
        isPlaying = true;
        CallUI("Play");
        keepPlayingBtnGo.SetActive(true);
        SendAnalyticsEvent("Run Start");
    }

    public void Lose()
    {
        // The isPlaying guard makes repeat calls within one run do nothing.
        if (isPlaying)
        {
            loseSound.Play();
            if (beatHighScore)
            {
                highScoreSound.Play();
            }
            if (vibrate)
            {
                Handheld.Vibrate();
            }

            isPlaying = false;
            tempTimeScale = Time.timeScale.ToString();

            // Below 250 points the keep-playing offer is hidden. StartGame turns the button on
            // again for the next run.
            if (score < 250)
            {
                keepPlayingBtnGo.SetActive(false);
            }
            // The lose sequence runs at 1.5x. The speed before it is kept in tempTimeScale.
            Time.timeScale = 1.5f;
            player.GetComponent<Rigidbody>().useGravity = false;
            player.GetComponent<Rigidbody>().isKinematic = true;
            player.GetComponent<PlayerBall>().DisableMovement();
            player.GetComponent<PlayerBall>().Lose();

            isPlaying = false;
            
            CallUI("Lose");

            // Integer division awards one gem per full 50 points. For example, 249 gives 4 and 49
            // gives 0.
            AddGems(score / 50);
        }
    }

    public void ContiniuePlaying()
    {
        StartCoroutine(KeepPlayingRoutine());
    }

    #endregion
    #region Find Stair

    /// <summary>
    /// Scans every PlatformScript in the scene on each call and returns the first whose orderNum
    /// matches, or null if none does. The cost grows with the number of stairs alive.
    /// </summary>
    public GameObject GetStair(int index)
    {
        PlatformScript[] allStairs = FindObjectsOfType<PlatformScript>();
        foreach(PlatformScript p in allStairs)
        {
            if(p.orderNum == index)
            {
                return p.gameObject;
            }
        }
        return null;
    }

    #endregion
    #region KeepPlaying

    /// <summary>
    /// Clears stairs lastStairJumpedOn+1 to +4 and drops the player two units above stair +2. It
    /// then asks CreatePlatform for orderNum +8, since CreatePlatform adds 7. Each of those four
    /// stairs must exist, because GetStair returns null otherwise. The player's Rigidbody stays
    /// kinematic, as Lose left it, until the countdown ends.
    /// </summary>
    IEnumerator KeepPlayingRoutine()
    {
        keepPlayingBtnGo.SetActive(false);
        player.GetComponent<PlayerBall>().EnableMovement();
        player.GetComponent<PlayerBall>().KeepPlaying();
        for (int i = lastStairJumpedOn + 1; i <= lastStairJumpedOn + 4; i++)
        {
            GetStair(i).GetComponent<PlatformScript>().ClearPlatform();
        }
        CallUI("Play");
        Time.timeScale = 1;
        player.transform.position = GetStair(lastStairJumpedOn + 2).transform.position + new Vector3(0, 2, 0);
        CreatePlatform(lastStairJumpedOn + 1);
        keepPlayingCounter.gameObject.SetActive(true);
        // Counts 5 s of scaled time at time scale 1. "F0" rounds the value, so 4.6 shows as "5"
        // and the last frames can show "0".
        for (float timer = 5; timer > 0; timer -= Time.deltaTime)
        {
            keepPlayingCounter.text = timer.ToString("F0");

            yield return null;
        }
        keepPlayingCounter.gameObject.SetActive(false);
        // Restores the pre-Lose speed and re-enables physics and play only after the countdown.
        Time.timeScale = float.Parse(tempTimeScale);
        player.GetComponent<Rigidbody>().useGravity = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
        isPlaying = true;
    }

    #endregion

    #region Platform Setups

    /// <summary>
    /// Indices below 2 are ignored. Otherwise the stair at list position num-2 is destroyed, so for
    /// example 5 removes Platforms[3].
    /// </summary>
    public void DestroyPlatform(int num)
    {
        if (num < 2)
        {
            return;
        }
        else
        {
            Destroy(Platforms[num - 2].gameObject);
        }
    }
    #region Set Platform Color

    /// <summary>
    /// If no material is set yet, the first roll becomes current. The loop then re-rolls until the
    /// material's color differs from the current one, so PlatformMaterials needs at least two
    /// distinct colors. Every PlatformCollisionDetector in the scene is then told to fade to the
    /// new material.
    /// </summary>
    public void SetRandomPlatformColor()
    {
        int r = Random.Range(0, PlatformMaterials.Count);
        if (!currentPlatformMat)
        {
            currentPlatformMat = PlatformMaterials[r];
            currentPlatformMat.color = PlatformMaterials[r].color;
        }

        while (currentPlatformMat.color == PlatformMaterials[r].color)
        {
            r = Random.Range(0, PlatformMaterials.Count);
        }
        currentPlatformMat = PlatformMaterials[r];
        PlatformCollisionDetector[] allPlatformDetectors = FindObjectsOfType<PlatformCollisionDetector>();
        foreach (PlatformCollisionDetector p in allPlatformDetectors)
        {
            p.ChangeColorOverTime();
        }
    }

    /// <summary>
    /// Picks a new color the same way, but starts the change only on the detector under the stair
    /// with orderNum stairNum.
    /// </summary>
    public void SetRandomPlatformColorSequence(int stairNum)
    {
        int r = Random.Range(0, PlatformMaterials.Count);
        if (!currentPlatformMat)
        {
            currentPlatformMat = PlatformMaterials[r];
            currentPlatformMat.color = PlatformMaterials[r].color;
        }

        while (currentPlatformMat.color == PlatformMaterials[r].color)
        {
            r = Random.Range(0, PlatformMaterials.Count);
        }
        currentPlatformMat = PlatformMaterials[r];

        GetStair(stairNum).GetComponentInChildren<PlatformCollisionDetector>().ChangeColorOverTimeSequence();

    }
    #endregion
    #endregion

    #region Generate Level

    /// <summary>
    /// Builds stairs with orderNum -1 to 6 at (0, 0.5i, 2i), so stair -1 sits at (0, -0.5, -2).
    /// Stairs -1 to 2 keep the prefab's own setup. Stairs 3 to 6 are cleared and made normal. The
    /// color is chosen first.
    /// </summary>
    public void GenerateLevel()
    {
        SetRandomPlatformColor();

        for (int i = -1; i < 7; i++)
        {
            if (i < 3)
            {
                

                GameObject newPlatform = Instantiate(platformPrefab);
                newPlatform.transform.position = new Vector3(0, 0.5f * i, 2f * i);

                Platforms.Add(newPlatform.GetComponent<PlatformScript>());
                newPlatform.GetComponent<PlatformScript>().orderNum = i;
            }
            else
            {
                GameObject newPlatform = Instantiate(platformPrefab);
                newPlatform.transform.position = new Vector3(0, 0.5f * i, 2f * i);

                Platforms.Add(newPlatform.GetComponent<PlatformScript>());
                newPlatform.GetComponent<PlatformScript>().orderNum = i;
                newPlatform.GetComponent<PlatformScript>().ClearPlatform();
                newPlatform.GetComponent<PlatformScript>().SetupNormalPlatform();
            }
        }
    }

    #endregion

    /// <summary>
    /// Flips visibility and zeroes the offsets so the panel fills its parent. The analytics event
    /// is sent on both opening and closing.
    /// </summary>
    public void ToggleShopView()
    {
        shopViewGo.SetActive(!shopViewGo.activeInHierarchy);
        RectTransform rect = shopViewGo.GetComponent<RectTransform>();
        rect.localPosition = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        SendAnalyticsEvent("Shop Visited");
    }

    /// <summary>
    /// Each currency text needs an Animator for the "Trigger" pulse. Saving right away keeps the
    /// currency on disk after every gain.
    /// </summary>
    public void AddGems(int amount)
    {
        playerInfo.currency += amount;
        foreach(TextMeshProUGUI t in currencyTexts)
        {
            t.gameObject.GetComponent<Animator>().SetTrigger("Trigger");
        }
        UpdateScores();
        ES3.Save<SaveInfo>("PlayerInfo", playerInfo);

    }

    public void RemoveAds()
    {
        playerInfo.noAds = true;
        ES3.Save<SaveInfo>("PlayerInfo", playerInfo);
    }

    /// <summary>
    /// Mirrors AddGems: animates the texts, refreshes them and saves.
    /// </summary>
    public void SubtractGems(int amount)
    {
        playerInfo.currency -= amount;

        foreach(TextMeshProUGUI t in currencyTexts)
        {
            t.gameObject.GetComponent<Animator>().SetTrigger("Trigger");
        }
        UpdateScores();
        ES3.Save<SaveInfo>("PlayerInfo", playerInfo);
    }

    public void ShopView(bool state)
    {
        shopViewGo.SetActive(state);
        RectTransform rect = shopViewGo.GetComponent<RectTransform>();
        rect.localPosition = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        SendAnalyticsEvent("Shop Visited");
    }

    #region Buttons Calls to Animations

    public void OpenSettings()
    {
        settingsAnim.SetBool("Show", true);
    }

    public void CloseSettings()
    {
        settingsAnim.SetBool("Show", false);
    }

    public void ToggleSettings()
    {
        settingsAnim.SetBool("Show", !settingsAnim.GetBool("Show"));
    }

    #endregion

    public void BlockGameStart()
    {
        canStartGame = false;
    }

    public void UnblockGameStart()
    {
        canStartGame = true;
    }

    /// <summary>
    /// The trigger is cleared after a delay so an unconsumed trigger cannot fire a later
    /// transition. WaitForSeconds uses scaled time, so at the 1.5x lose speed the 0.3 s wait takes
    /// 0.2 s of real time.
    /// </summary>
    public void CallUI(string uiName)
    {
        UiAnim.SetTrigger(uiName);
        StartCoroutine(DisableUiTrigger(uiName));
    }

    private IEnumerator DisableUiTrigger(string uiName)
    {
        yield return new WaitForSeconds(0.3f);
        UiAnim.ResetTrigger(uiName);
    }

    /// <summary>
    /// Checks animator layer 0 only.
    /// </summary>
    public bool CompareAnimatorState(string name)
    {
        return UiAnim.GetCurrentAnimatorStateInfo(0).IsName(name);
    }

    /// <summary>
    /// Skips objects already destroyed, then starts a fresh list.
    /// </summary>
    public void ClearSideObjects()
    {
        foreach (GameObject g in sideObjectList)
        {
            if (g)
            {
                Destroy(g);
            }
        }

        sideObjectList = new List<GameObject>();
    }

    #region Skins
    /// <summary>
    /// Applies a saved skin material if one exists. Otherwise the player keeps its current
    /// material.
    /// </summary>
    public void CheckIfSkinSelected()
    {
        if (ES3.KeyExists("SelectedSkin"))
        {
            player.GetComponent<MeshRenderer>().material = ES3.Load<Material>("SelectedSkin");
        } 
    }

    /// <summary>
    /// Keeps the ball's current color on the new material. Reading .material gives the renderer's
    /// own material instance.
    /// </summary>
    public void SetPlayerBallMat(Material mat)
    {
        Color c = player.GetComponent<MeshRenderer>().material.color;
        player.GetComponent<MeshRenderer>().material = mat;
        player.GetComponent<MeshRenderer>().material.color = c;
    }

    #endregion
    #region Analytics

    public void SendAnalyticsEvent(string eventName)
    {
        Debug.Log("Sent Event : " + eventName);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName);
    }

    #endregion

    #region Settings Buttons

    //Music
    public void HandleMusic(bool state)
    {
        // The state argument is not read. With the toggle off, music turns on, and with it on,
        // music turns off.
        if(!musicToggle.GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }
    }

    public void MusicOn()
    {
        musicOn.SetActive(true);
        musicOff.SetActive(false);
        // 0 dB is unchanged volume. -80 dB is the mixer's lowest level, which mutes everything
        // routed through it.
        masterAudioMixer.SetFloat("MasterVol", 0);
        ES3.Save<bool>("Audio", true);
        Debug.Log("Music : On");
    }

    public void MusicOff()
    {
        Debug.Log("Music : Off");
        musicOn.SetActive(false);
        musicOff.SetActive(true);
        masterAudioMixer.SetFloat("MasterVol", -80);
        ES3.Save<bool>("Audio", false);
    }

    //Vibrate

    public void HandleVibrate(bool state)
    {
        // Same pattern as HandleMusic: the argument is ignored and the toggle's isOn is inverted.
        if(!vibrateToggle.GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            EnableVibrate();
        }
        else
        {
            DisableVibrate();
        }
    }

    /// <summary>
    /// Sets the flag that Lose checks before vibrating and saves it for the next launch.
    /// </summary>
    public void EnableVibrate()
    {
        vibrateOn.SetActive(true);
        VibrateOff.SetActive(false);
        vibrate = true;
        ES3.Save<bool>("Vibrate", true);
        Debug.Log("Vibrate : On");
    }

    public void DisableVibrate()
    {
        vibrateOn.SetActive(false);
        VibrateOff.SetActive(true);
        Debug.Log("Vibrate : Off");
        vibrate = false;
        ES3.Save<bool>("Vibrate", false);
    }

    #endregion
}
