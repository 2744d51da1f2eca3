/*
 * Central game state machine for a bounce game, reached by the other scripts through the static
 * obj instance. Awake sets the state to INSTRUCTIONS and restores the saved volume, and Start
 * fills the texts, freezes the lemon and calls UpdateUI. UI buttons call the INPUT_ methods to
 * change state, and each change is followed by UpdateUI, which shows only the panels for that
 * state. Countdown calls StartGame, and Lemon calls GameOver when LemonsLeft reaches zero. While
 * the state is PLAYING, the camera background blends toward EndColor as lemons are lost.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public enum GameStates { INSTRUCTIONS, PREGAME, PLAYING, PAUSED, WIN, LOSE}


public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can read it from Start or Update onward.
    /// </summary>
    public static GameController obj;

    public const string TITLE = "Neko Lemon";
    public const string INSTRUCTIONS = "Move the Neko with your mouse, bounce the Lemon as many times as possible to get as high a score as possible.";
    public const string AUTHOR = "Alex Example";
    public const string DATE = "06 February 2017";
    public const string JAM = "1 hour game jam 93";
    public const string THEME = "Complete and utter nonsense";


    public Rigidbody2D LemonRB;

    [Header("Scene references")]
    public GameStartFadeOut GameStartFader;
    public GameObject InstructionsScreen;
    public Text TitleText;
    public Text InstructionsText;
    public Text CreditsText;
    public GameObject GameButtons;
    public Slider VolumeSlider;
    public AudioSource MusicAudio;
    public GameObject VictoryScreen;
    public GameObject GameOverScreen;
    public GameObject ScoreDisplay;
    public GameObject PauseScreen;
    public Color StartColor;
    public Color EndColor;
    public float CurrentColorInterpolation;
    public List<Image> UIImages = new List<Image>();
    public List<Text> UIText = new List<Text>();
    public Color UIColor = Color.white;
    public string ScoreFormat = "0";

    [Header("Variables")]
    public GameStates GameState;
    public bool UsesScore;
    public float Score;
    private float _volume = 1f;
    public int LemonsLeft = 10;



    /// <summary>
    /// Set only by StartGame; unpausing and closing the instructions use it to choose between
    /// PLAYING and PREGAME.
    /// </summary>
    bool GameStarted;

    public float Volume
    {
        get
        {
            return _volume;
        }
        set
        {
            _volume = value;

            // Applies only to AudioSources present when the value is set; sources created later
            // keep their own volume.
            AudioSource[] audiosources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource asrc in audiosources)
                asrc.volume = _volume;
            
        }
    }


    void Awake()
    {
        // Pausing sets timeScale to 0, and this setting persists across a scene reload, so it is
        // reset here.
        Time.timeScale = 1;
        GameState = GameStates.INSTRUCTIONS;
        obj = this;
        // The volume is kept in PlayerPrefs under "Volume" (default 1), the same key that
        // INPUT_SetVolume writes and SplashController reads.
        Volume = PlayerPrefs.GetFloat("Volume", 1f);
        VolumeSlider.value = Volume;
        GameStartFader.gameObject.SetActive(true);
    }

    void Start()
    {
        Camera.main.backgroundColor = StartColor;
        CreditsText.text = "This game was made by " + AUTHOR + "\n" + DATE + " for " + JAM + ". Theme \"" + THEME + "\"" ;
        TitleText.text = TITLE;
        InstructionsText.text = INSTRUCTIONS;
        // Keeps the lemon from falling until StartGame makes it dynamic again.
        LemonRB.isKinematic = true;
        Validate();
        foreach (var img in UIImages)
        {
            img.color = UIColor;
        }
        foreach (var text in UIText)
            text.color = UIColor;
        UpdateUI();
    }

    public void Validate()
    {
        if (MusicAudio.clip == null)
        {
            Debug.Log("Select Music");
            return;
        }
    }

    void Update()
    {
        if (GameState != GameStates.PLAYING)
            return;

        // The target rises from 0 to 1 as lemons are lost: with 4 left it is 0.6. Each frame the
        // value moves 0.5 * deltaTime of the remaining distance, so the colour eases toward the
        // target rather than jumping.
        CurrentColorInterpolation = Mathf.Lerp(CurrentColorInterpolation, ((10 - LemonsLeft) / 10f), 0.5f * Time.deltaTime);
        Camera.main.backgroundColor = Color.Lerp(StartColor, EndColor, CurrentColorInterpolation);
    }

    #region menu input
    public void PauseGame()
    {
        GameState = GameStates.PAUSED;
        // A timeScale of 0 makes deltaTime 0, which freezes physics, Countdown and the colour
        // blend until UnpauseGame.
        Time.timeScale = 0;
        UpdateUI();
    }

    public void UnpauseGame()
    {
        GameState = GameStarted ? GameStates.PLAYING : GameStates.PREGAME;
        Time.timeScale = 1;
        UpdateUI();
    }


    public void INPUT_PauseGame()
    {
        PauseGame();
    }

    public void INPUT_UnpauseGame()
    {
        UnpauseGame();
    }

    public void INPUT_OpenTwitter()
    {
        Application.OpenURL ("https://twitter.com/ExampleStudioGames");
    }

    public void INPUT_OpenRenvaVel()
    {
        Application.OpenURL ("http://studio.example/");
    }

    public void INPUT_OpenJam()
    {
        Application.OpenURL ("http://onehourgamejam.com/");
    }

    public void INPUT_OpenInstructions()
    {
        GameState = GameStates.INSTRUCTIONS;
        UpdateUI();
    }

    public void INPUT_CloseInstructions()
    {
        if (GameStarted)
        {
            GameState = GameStates.PLAYING;
        }
        else
        {
            GameState = GameStates.PREGAME;
        }
        UpdateUI();
    }

    public void INPUT_ToggleMute()
    {
        InstructionsScreen.SetActive (false);
    }

    public void INPUT_SetVolume()
    {
        Volume = VolumeSlider.value;
        PlayerPrefs.SetFloat("Volume", Volume);
    }

    public void INPUT_ToggleVolumeSlider()
    {
        VolumeSlider.gameObject.SetActive(!(VolumeSlider.gameObject.activeSelf));
    }

    public void INPUT_Restart()
    {
        // Reloading the scene runs Awake again, which resets the state, the score and LemonsLeft.
        SceneManager.LoadScene("scene");
    }

    public void INPUT_QuitGame()
    {
        Application.Quit();
    }
    #endregion

    public void Win()
    {
        GameState = GameStates.WIN;
        UpdateUI();
    }


    public void GameOver()
    {
        GameState = GameStates.LOSE;
        UpdateUI();
    }

    /// <summary>
    /// Every panel is hidden first, so the switch below only has to turn on the panels for the
    /// current state.
    /// </summary>
    public void UpdateUI()
    {
        InstructionsScreen.SetActive(false);
        GameButtons.SetActive(false);
        ScoreDisplay.SetActive(false);
        VictoryScreen.SetActive(false);
        GameOverScreen.SetActive(false);
        PauseScreen.SetActive(false);
        switch (GameState)
        {
            case GameStates.INSTRUCTIONS:
                InstructionsScreen.SetActive(true);
                ScoreDisplay.SetActive(UsesScore);
                break;
            case GameStates.PREGAME:
                GameButtons.SetActive(true);
                ScoreDisplay.SetActive(UsesScore);
                break;
            case GameStates.PLAYING:
                GameButtons.SetActive(true);
                ScoreDisplay.SetActive(UsesScore);
                break;
            case GameStates.PAUSED:
                PauseScreen.SetActive(true);
                break;
            case GameStates.WIN:
                VictoryScreen.SetActive(true);
                break;
            case GameStates.LOSE:
                GameOverScreen.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// UpdateUI is not called here because PLAYING shows the same panels as PREGAME.
    /// </summary>
    public void StartGame()
    {
        GameStarted = true;
        GameState = GameStates.PLAYING;
        LemonRB.isKinematic = false;
    }

}
