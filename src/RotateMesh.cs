/*
 * Spins its object about one local axis chosen in Start by Random.Range(1, 4), which yields 1 to 3
 * and overrides the Inspector value: 1 turns about x at double rate, 2 about y, and 3 about z.
 */
using UnityEngine;

public class RotateMesh : MonoBehaviour
{
    [SerializeField] private int rotationType;
    [SerializeField] private float rotationSpeed = 2;

    private void Start()
    {
        rotationType = Random.Range(1, 4);
    }

    private void Update()
    {
        if (rotationType == 1)
            transform.Rotate(Vector3.right * rotationSpeed * 2 * Time.deltaTime);

        if (rotationType == 2)
            transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);

        if (rotationType == 3)
            transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
