/*
 * Drives the player: reads movement input into Rigidbody velocity each physics step, lifts the
 * body upward while it is below a height of 13, and shows the mesh for the current game mode when
 * GameManager raises its CanGetGameModeIndex flag. While the player stays inside a tagged tile
 * trigger, OnTriggerStay picks a signed health change from the tag and the mode index and hands it
 * to the HelathCounter coroutine. The shared counting flag lets only one change be pending at a
 * time. HelathCounter applies that change after half a second, or calls GameManager.Lose if the
 * result would leave the health range. It then refreshes the text and slider through UptadeUI.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private TextMeshProUGUI healthText;
    /// <summary>
    /// Receives health directly as its value in UptadeUI.
    /// </summary>
    [SerializeField] private Slider healthSlider;
    /// <summary>
    /// Needs an Image component, because UptadeUI recolours that Image together with the health
    /// text.
    /// </summary>
    [SerializeField] private GameObject sliderFillArea;
    /// <summary>
    /// Indexed by game mode: entry i is shown only when the mode index is i, so a mode index with
    /// no entry hides every model.
    /// </summary>
    [SerializeField] private GameObject[] playerModels;
    /// <summary>
    /// Scales a unit direction and is then multiplied by the physics time step, so 500 with a 0.02
    /// s step gives 10 units per second.
    /// </summary>
    [SerializeField] private float movementSpeed;
    /// <summary>
    /// Fetched in Start from this object; Move replaces its velocity every physics step.
    /// </summary>
    private Rigidbody playerRigidBody;

    [Space]
    [Header("Singleton")]
    private Generator generator;
    /// <summary>
    /// Both this and generator are read from their static instance fields in Start, so those
    /// instances must exist by then; Update uses them from the first frame.
    /// </summary>
    private GameManager gameManager;

    [Space]
    [Header("Parameters")]
    [SerializeField] private int health;
    /// <summary>
    /// Expected to be 0 to 5, matching the six branches of every tag block in OnTriggerStay; it is
    /// overwritten from the generator whenever the mode flag is raised.
    /// </summary>
    [SerializeField] private int selectedGameModeIndex = 0;
    /// <summary>
    /// Size of the change used by the four plain theme tags, with the sign chosen by the mode;
    /// secondTypeIncrement plays the same role for mixed tags such as ElectroM.
    /// </summary>
    [SerializeField] private int firstTypeIncrement = 1;
    [SerializeField] private int secondTypeIncrement = 2;
    /// <summary>
    /// Passed for tiles that have no effect in a mode; the coroutine still runs its delay, bound
    /// check and UI refresh.
    /// </summary>
    [SerializeField] private int noIncrement = 0;
    /// <summary>
    /// Health may equal either bound, and only a change that would go past one loses. With 50 as
    /// the maximum, 48 + 2 gives 50 and is kept, while 49 + 2 would give 51, so Lose is called and
    /// health stays 49.
    /// </summary>
    [SerializeField] private int minHealth = 0;
    [SerializeField] private int maxHealth = 50;
    /// <summary>
    /// Rate of the upward lift in Update: each frame moves 4 × lerpSpeed × deltaTime upward, so a
    /// value of 2 gives about 8 units per second.
    /// </summary>
    [SerializeField] private float lerpSpeed = 2;
    [SerializeField] private LayerMask tileLayerMask;


    /// <summary>
    /// Set when HelathCounter starts a health change and cleared only at its end, so further stays
    /// are ignored in between.
    /// </summary>
    private bool counting = false; 
    void Start()
    {
        playerRigidBody = GetComponent<Rigidbody>();
        generator = Generator.instance;
        gameManager = GameManager.instance;
    }

    void Update()
    {
        // One-shot handshake: when GameManager raises the flag, the mode index is copied from the
        // generator, the matching model is shown, and the flag is cleared so this block runs once
        // per raise.
        if (gameManager.CanGetGameModeIndex == true)
        {
            selectedGameModeIndex = generator.GetCurretnGameModeIndex();

            for (int i = 0; i < playerModels.Length; i++)
            {
                if (i == selectedGameModeIndex)
                    playerModels[i].SetActive(true);
                else
                    playerModels[i].SetActive(false);
            }

            gameManager.CanGetGameModeIndex = false;
        }

        // The Lerp target is always 4 units above the current position, so the lift moves at a
        // steady rate instead of easing in, and it stops once y reaches 13.
        if (transform.position.y < 13)
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y + 4,transform.position.z), lerpSpeed * Time.deltaTime);
    }

    private void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        // Raw axes give -1, 0 or 1 with no smoothing, so movement starts and stops at once.
        float xAxis = Input.GetAxisRaw("Horizontal");
        float zAxis = Input.GetAxisRaw("Vertical");
        // Vertical speed is saved so that gravity and falling keep working after the horizontal
        // velocity is replaced.
        float oldY = playerRigidBody.velocity.y;

        playerRigidBody.velocity = transform.forward * zAxis + transform.right * xAxis;
        // Normalizing keeps diagonal input as fast as straight input, and with no input the vector
        // is zero, so the body stops horizontally. Time.deltaTime is the fixed step here because
        // this runs from FixedUpdate.
        playerRigidBody.velocity = playerRigidBody.velocity.normalized * movementSpeed * Time.deltaTime;

        // Restores the saved vertical speed, discarding any y component that a tilted forward or
        // right axis added.
        playerRigidBody.velocity = new Vector3(playerRigidBody.velocity.x, oldY, playerRigidBody.velocity.z);
    }

    private void UptadeUI()
    {
        healthText.text = $"Health: {health}";
        healthSlider.value = health;

        // Green only when health is more than 10 inside both bounds. With 0 and 50 that is 11 to
        // 39, while 10 or 40 already shows red.
        if(health > minHealth + 10 && health < maxHealth - 10)
        {
            healthText.color = Color.green;
            sliderFillArea.GetComponent<Image>().color = Color.green;
        }
        else
        {
            healthText.color = Color.red;
            sliderFillArea.GetComponent<Image>().color = Color.red;
        }
    }

    /// <summary>
    /// Takes the signed change chosen in OnTriggerStay. The bound check uses health as it stands
    /// when the half-second wait ends.
    /// </summary>
    private IEnumerator HelathCounter(int value)
    {
        counting = true;
        yield return new WaitForSeconds(.5f);

        if (health + value > maxHealth || health + value < minHealth)
            gameManager.Lose();
        else
            health += value;

        UptadeUI();

        // Cleared last so that OnTriggerStay can start the next change; a player standing on a
        // tile therefore gets one change about every half second.
        counting = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Gravity is switched on when the player enters a GravityBorder trigger, and nothing in
        // this class switches it off.
        if (other.CompareTag("GravityBorder"))
            playerRigidBody.useGravity = true;
    }

    /// <summary>
    /// Runs every physics step for each trigger the player overlaps. Only a call that finds
    /// counting clear starts a change, so when several tiles are overlapped, one of them drives
    /// each half-second step.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (counting == false)
        {
            //Electro
            if (other.CompareTag("Electro"))
            {
                // Electro gives -firstTypeIncrement in modes 0, 2 and 4, and +firstTypeIncrement
                // in modes 1, 3 and 5.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
            }
            else if (other.CompareTag("ElectroM"))
            {
                // Mixed tags follow one rule. A tile naming two themes gives ±secondTypeIncrement
                // in the modes where both plain themes move health the same way, with that shared
                // sign, and zero in every other mode. For ElectroM, Electro and Magic both drop in
                // mode 0, giving -2 with defaults, and both rise in mode 5, giving +2.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
            }
            else if (other.CompareTag("ElectroT"))
            {
                // ElectroT behaves exactly like ToxicE: down in mode 2, up in mode 3.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("ElectroV"))
            {
                // ElectroV matches VolcanoE: up in mode 1, down in mode 4.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }

            //Magic
            else if (other.CompareTag("Magic"))
            {
                // Magic gives -firstTypeIncrement in modes 0, 1 and 3, and +firstTypeIncrement in
                // modes 2, 4 and 5.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
            }
            else if (other.CompareTag("MagicE"))
            {
                // MagicE matches ElectroM.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
            }
            else if (other.CompareTag("MagicT"))
            {
                // MagicT matches ToxicM: down in mode 1, up in mode 4.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("MagicV"))
            {
                // MagicV matches VolcanoM: up in mode 2, down in mode 3.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }

            //Toxic
            if (other.CompareTag("Toxic"))
            {
                // Toxic gives +firstTypeIncrement in modes 0, 3 and 4, and -firstTypeIncrement in
                // modes 1, 2 and 5. Starting a new if chain here changes nothing, since a
                // GameObject carries a single tag.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
            }
            else if (other.CompareTag("ToxicE"))
            {
                // ToxicE matches ElectroT.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("ToxicM"))
            {
                // ToxicM matches MagicT.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("ToxicV"))
            {
                // ToxicV matches VolcanoT: up in mode 0, down in mode 5.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
            }

            //Volcano
            if (other.CompareTag("Volcano"))
            {
                // Volcano gives +firstTypeIncrement in modes 0 to 2 and -firstTypeIncrement in
                // modes 3 to 5.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(firstTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(-firstTypeIncrement));
            }
            else if (other.CompareTag("VolcanoE"))
            {
                // VolcanoE matches ElectroV.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("VolcanoM"))
            {
                // VolcanoM matches MagicV.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(noIncrement));
            }
            else if (other.CompareTag("VolcanoT"))
            {
                // VolcanoT matches ToxicV.
                if (selectedGameModeIndex == 0)
                    StartCoroutine(HelathCounter(secondTypeIncrement));
                else if (selectedGameModeIndex == 1)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 2)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 3)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 4)
                    StartCoroutine(HelathCounter(noIncrement));
                else if (selectedGameModeIndex == 5)
                    StartCoroutine(HelathCounter(-secondTypeIncrement));
            }
        }
    }
}
