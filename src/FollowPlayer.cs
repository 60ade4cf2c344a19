/*
 * Keeps this object at a fixed offset from the player, measured at start and reapplied every
 * frame.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private GameObject player;
    [Header("Parameters")]
    [SerializeField] private Vector3 offset;

    private void Start()
    {
        offset = transform.position - player.transform.position;
    }

    private void Update()
    {
        transform.position = player.transform.position + offset;
    }
}
