/*
 * Runs the in-game session: a clock that advances only while the state is RUN, a rescue window
 * whose helicopter sound plays for one in-game hour, and a randomly timed creature cry. Start
 * seeds those timers and, in the "LoadGame" scene, overwrites them from the save file. SaveModel
 * and LoadModel gather and restore the clock together with level, character and log data. Scene
 * changes either load directly or fade out first, and the end-game methods stop audio and the
 * banner ad before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : SingletonTemplate<GameManager>
{
    public enum GameState
    {
        PAUSE, RUN
    }

    //Fade related variable
    public bool fadeToBlack = false;
    private GameState state;
    /// <summary>
    /// Set by Pause and UnPause. Update skips every timer while this is PAUSE, and
    /// GamePlayButtonControls also stops battery drain then.
    /// </summary>
    public GameState State { get { return state; } set { state = value; } }

    //Time Related variable
    public float clockSpeed;
    public int hours;
    public float mins;
    /// <summary>
    /// Hour and minute at which the rescue window opens; the window closes one hour later at the
    /// same minute.
    /// </summary>
    public int helpHour;
    public int helpMin;

    //Progress Related function
    public Key[] keyItems;
    public Lock locked;

    //Save
    [System.Serializable]
    public struct GameModel
    {
        public LevelManager.LevelModel[] levels;
        public CharacterManager.CharacterModel character;
        public LogSaveModel log;
        public int hours;
        public float mins;
        public int helpHour;
        public int helpMin;
    }

    /// <summary>
    /// Saved state for each visited level, keyed by level number. SaveModel refreshes the current
    /// level's entry before it writes.
    /// </summary>
    public Dictionary<int, LevelManager.LevelModel> levelInfo = new Dictionary<int, LevelManager.LevelModel>();

    //another behaviour
    private IEnumerator coroutine;

    //variable for boss event
    private float minTimeBetweenBoss = 60f;
    /// <summary>
    /// Cries come between 60 and 600 real seconds apart, and a new interval is drawn after each
    /// cry.
    /// </summary>
    private float maxTimeBetweenBoss = 600f;
    private float bossTimer;

    private SoundObject helicopterSFX;
    private SoundObject ingame;
    // Needed Components
    public GameObject fade;

    #region SceneTransition
    private IEnumerator SceneTransition(string sceneName)
    {
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();

        // The extra 0.8 s lets the fade finish before the scene swaps.
        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
        SceneManager.LoadScene(sceneName);
        // When the target is the menu, this manager's object is destroyed along with the scene
        // change.
        if (sceneName == "MainMenu")
            Destroy(this.gameObject);

    }
    #endregion

    // Start is called before the first frame update
    public void Start()
    {
        ingame = AudioManager.Instance.PlayBGM("ingame", 3f);
        state = GameState.RUN;
        UnityAdvertisements.Instance.ShowBannerAd();

        // Initialize Time
        hours = 0;
        mins = 0;
        // Int Random.Range excludes the upper bound, so the window opens between 10:00 and 21:59.
        helpHour = Random.Range(10, 22);
        helpMin = Random.Range(0, 60);

        //initialize boss event
        bossTimer = Random.Range(minTimeBetweenBoss, maxTimeBetweenBoss);

        // Continue: the game saved by SavePoint replaces the fresh state set up above.
        if (SceneManager.GetActiveScene().name == "LoadGame")
            LoadModel(SaveLoadManager.Load<GameModel>(System.IO.Path.Combine(Application.persistentDataPath, "save.dat")));
    }

    // Update is called once per frame
    void Update()
    {
        if (state == GameState.PAUSE)
            return;

        Timer();
        HelpTimer();
        BossTimer();
    }

    #region FadeFunction
    public void ChangeScene(string sceneName)
    {
        Debug.Log("Change Scene");
        SceneManager.LoadScene(sceneName);
    }

    public void Pause()
    {
        state = GameState.PAUSE;
    }

    public void UnPause()
    {
        state = GameState.RUN;
    }

    public void ChangeSceneWithFade(string sceneName)
    {
        coroutine = SceneTransition(sceneName);
        StartCoroutine(coroutine);
    }

    public IEnumerator FadeScreenEffect()
    {
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();

        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
    }

    public void FadeScreen()
    {
        coroutine = FadeScreenEffect();
        StartCoroutine(coroutine);
    }
    #endregion

    #region BossEventFunction
    private void BossTimer()
    {
        // Counts real time, but only while unpaused, because Update returns early otherwise.
        bossTimer -= Time.deltaTime;
        if (bossTimer < 0)
        {
            bossTimer = Random.Range(minTimeBetweenBoss, maxTimeBetweenBoss);
            SoundObject boss = AudioManager.Instance.PlaySFX("unknown_cries");
            // Dividing by the current level makes the cry quieter at higher levels, for example
            // half volume at level 2.
            boss.SetVolume(AudioManager.Instance.defaultAmbientVolume / CharacterManager.instance.currentLevel);
        }
    }
    #endregion
    private void Timer()
    {
        // clockSpeed is in game minutes per real second, so at 1 a game hour passes each real
        // minute. Any overflow past 60 is dropped at rollover, and hours wrap from 23 to 0.
        mins += clockSpeed * Time.deltaTime;
        if (mins >= 60f)
        {
            mins = 0f;
            hours = (hours + 1) % 24;
        }

    }

    private void HelpTimer()
    {
        // The first test reduces to hours == helpHour + 1, and the last catches the wrap when the
        // window opens at 23 and closes at 0. For example, with helpHour 14 and helpMin 30, this
        // stays true from 14:30 until the helicopter is stopped at 15:30.
        if ((hours > helpHour && hours <= (helpHour + 1)) || (hours == helpHour && mins >= helpMin) || (helpHour == 23 && hours == 0))
        {
            // The null check keeps one looping ambience per window. Its volume grows with level,
            // from a fifth at level 1 to full at level 5.
            if (!helicopterSFX)
            {
                helicopterSFX = AudioManager.Instance.PlayAmbience("helicopter", 1, AudioManager.Instance.defaultAmbientVolume / (6 - CharacterManager.instance.currentLevel));
            }
            if ((hours == (helpHour + 1)) || ((helpHour == 23) && hours == 0))
            {
                if (mins >= helpMin)
                {
                    AudioManager.Instance.StopAmbient(helicopterSFX, 1);
                    helicopterSFX = null;

                    // Here to equals from, so Random.Range(from, to) returns from and the next
                    // window opens eight hours on: helpHour 14 gives 22, and 20 gives 4.
                    int from = (helpHour + 8) % 24;
                    int to = (from + 24) % 24;
                    if (from > to)
                    {
                        int tmp = to;
                        to = from;
                        from = tmp;
                    }

                    helpHour = Random.Range(from, to);
                    helpMin = Random.Range(0, 60);
                }
            }
        }
    }

    public GameModel SaveModel()
    {
        GameModel model = new GameModel();
        // Writes the live level into the dictionary first so the array includes the level being
        // played.
        levelInfo[LevelManager.Instance.level] = LevelManager.Instance.SaveModel();
        List<LevelManager.LevelModel> levelList = new List<LevelManager.LevelModel>();
        foreach (KeyValuePair<int, LevelManager.LevelModel> stats in levelInfo)
        {
            levelList.Add(stats.Value);
        }
        model.levels = levelList.ToArray();
        model.character = CharacterManager.instance.SaveModel();
        model.log = LogManager.Instance.SaveModel();
        model.hours = hours;
        model.mins = mins;
        model.helpHour = helpHour;
        model.helpMin = helpMin;
        return model;
    }

    public void LoadModel(GameModel model)
    {
        // Rebuilt from scratch; two saved levels with the same number make Dictionary.Add throw.
        levelInfo = new Dictionary<int, LevelManager.LevelModel>();
        foreach (LevelManager.LevelModel levelModel in model.levels)
        {
            levelInfo.Add(levelModel.level, levelModel);
        }
        CharacterManager.instance.LoadModel(model.character);
        LogManager.Instance.LoadModel(model.log);
        hours = model.hours;
        mins = model.mins;
        helpHour = model.helpHour;
        helpMin = model.helpMin;
    }

    #region End Game
    public void ReturnToMainMenu()
    {
        if (helicopterSFX)
        {
            AudioManager.Instance.StopAmbient(helicopterSFX, 3);
        }
        UnityAdvertisements.Instance.HideBannerAd();
        AudioManager.Instance.StopBGM(ingame, 3);
        SceneManager.LoadScene("MainMenu");
        // Destroys the object named "Master" as well as loading the menu.
        Destroy(GameObject.Find("Master"));
    }

    public void EndCredits()
    {
        if (helicopterSFX)
        {
            AudioManager.Instance.StopAmbient(helicopterSFX, 3);
        }
        UnityAdvertisements.Instance.HideBannerAd();
        AudioManager.Instance.StopBGM(ingame, 3);
        AudioManager.Instance.PlayBGM("mainmenu", 3);
        SceneManager.LoadScene("Credits");
        Destroy(GameObject.Find("Master"));
    }
    #endregion
}
