/*
 * Only caches the GameManager singleton at start and does nothing else.
 */
using UnityEngine;

public class GameCanvas : MonoBehaviour
{
    [Header("Links")]
    [Header("Parameters")]
    [Header("Singelton")]
    GameManager gameManager;

    private void Start()
    {
        gameManager = GameManager.instance;
    }
}
