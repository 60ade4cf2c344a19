/*
 * Drives the main menu. It lowers the theme volume at start, and its buttons play a sound and then
 * quit or load the gameplay scene after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuCanvas : MonoBehaviour
{
    [Header("Links")]
    [Header("Parameters")]
    [SerializeField] private float sceneLoadDelayTime = 0.2f;
    [SerializeField] private int gameplaySceneIndex = 1;
    [SerializeField] private int mainMenuSceneIndex;

    [Header("Singleton variables")]
    SFX_Manager sfxManager;
    GameManager gameManager;

    private void Start()
    {
        sfxManager = SFX_Manager.instance;
        gameManager = GameManager.instance;
        sfxManager.LowerThemeSongVolume();
    }

    public void StartButton()
    {
        sfxManager.PlaySound(0);
        StartCoroutine(LoadSceneWithDelay(gameplaySceneIndex));
    }

    public void ExitButon()
    {
        sfxManager.PlaySound(0);
        Application.Quit();
    }

    private IEnumerator LoadSceneWithDelay(int sceneIndex)
    {
        // The wait counts scaled time, so it never ends while Time.timeScale is 0.
        yield return new WaitForSeconds(sceneLoadDelayTime);

        SceneManager.LoadScene(sceneIndex);
    }
}
