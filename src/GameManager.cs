/*
 * Runs the match state for a scene through one static instance. It switches between Gaming, Paused
 * and Lose by setting Time.timeScale, the theme volume on the SFX_Manager singleton and which
 * gamePlayPanels entry is shown, and it loads scenes by build index. In the gameplay scene, Start
 * enters Gaming and, if a player is linked, keeps checking the player's height to call Lose.
 * Escape toggles between Gaming and Paused. Other scripts read instance in their Start, after this
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("Links")]
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject[] gamePlayPanels;


    [Header("Parameters")]
    [SerializeField] private float deathHeight = -2.5f;
    [SerializeField] private float sceneLoadDelayTime = 0.2f;
    private int gameplaySceneIndex = 1;
    private int mainMenuSceneIndex;
    [SerializeField] private int gameModeIndex;
    public bool CanGetGameModeIndex;

    public enum GameStatus
    {
        Gaming,
        Paused,
        Lose,
        Win
    }

    public GameStatus gameStatus;

    private SFX_Manager sfxManager;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        sfxManager = SFX_Manager.instance;

        if (SceneManager.GetActiveScene().buildIndex == gameplaySceneIndex)
        {
            Gaming();
        }

        if (player != null)
        {
            // Checks the height every 0.01 seconds from the first frame. It only starts when a
            // player is linked, because CheckPlayerHeight reads the player without a null check.
            InvokeRepeating(nameof(CheckPlayerHeight), 0, .01f);
        }
    }

    private void Update()
    {
        if (gameStatus == GameStatus.Gaming)
        {
            if (Input.GetKeyDown(KeyCode.Escape)) { PauseButton(); }
        }
        else if (gameStatus == GameStatus.Paused)
        {
            if (Input.GetKeyDown(KeyCode.Escape)) { ResumeButton(); }
        }
    }

    private void CheckPlayerHeight()
    {
        if (player.transform.position.y < deathHeight)
        {
            Lose();
        }
    }

    /// <summary>
    /// Random.Range with ints leaves out the upper bound, so this gives 0 to 5. Generator calls
    /// this once in its Start.
    /// </summary>
    public int DefineGameModeIndex()
    {
        gameModeIndex = Random.Range(0, 6);
        CanGetGameModeIndex = true;
        return gameModeIndex;
    }

    public void Gaming()
    {
        sfxManager.NormalThemeSongVolume();
        Time.timeScale = 1;

        PanelController(0);
        gameStatus = GameStatus.Gaming;
    }

    public void Lose()
    {
        sfxManager.LowerThemeSongVolume();

        player.SetActive(false);
        sfxManager.PlaySound(2);

        Time.timeScale = 0;

        PanelController(2);
        gameStatus = GameStatus.Lose;
    }

    public void Paused()
    {
        sfxManager.LowerThemeSongVolume();

        Time.timeScale = 0;

        PanelController(1);
        gameStatus = GameStatus.Paused;
    }

    public void PauseButton()
    {
        sfxManager.PlaySound(1);
        Paused();
    }

    public void ResumeButton()
    {
        sfxManager.PlaySound(0);
        Gaming();
    }

    public void QuickRestartButton()
    {
        sfxManager.PlaySound(0);

        SceneManager.LoadScene(gameplaySceneIndex);
    }

    public void MainMenuButton()
    {
        sfxManager.PlaySound(0);

        Time.timeScale = 1;
        SceneManager.LoadScene(mainMenuSceneIndex);
    }

    public void PlayAgainButton()
    {
        sfxManager.PlaySound(0);

        Time.timeScale = 0;
        SceneManager.LoadScene(gameplaySceneIndex);
    }

    /// <summary>
    /// Shows only the panel at panelIndex, replays its Animation if it has one, and hides all the
    /// others. Callers use 0 for gameplay, 1 for pause and 2 for lose. An index outside the array
    /// hides every panel.
    /// </summary>
    private void PanelController(int panelIndex)
    {
        for (int i = 0; i < gamePlayPanels.Length; i++)
        {
            if (i == panelIndex)
            {
                gamePlayPanels[i].SetActive(true);

                if (gamePlayPanels[i].GetComponent<Animation>() != null)
                {
                    gamePlayPanels[i].gameObject.GetComponent<Animation>().Play();
                }
            }
            else
            {
                gamePlayPanels[i].SetActive(false);
            }
        }
    }
}
