/*
 * Builds the level around a followed target in repeating timed cycles. Each cycle destroys the
 * previous objects and snaps the target's x and z to a 20-unit grid cell. It then spawns five
 * random tile prefabs in a plus shape at that cell, and eight null_Tile blocks raised above it.
 * Start turns GameManager's mode index into two good and two bad tile classes, where a class is
 * the prefab index modulo 4. Aliasing then rewrites the rolled indexes so exactly aliasing_trigger
 * of them are bad. After each gen_Delay wait the level rises, and every fifth level shortens the
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Generator : MonoBehaviour
{
    public static Generator instance;

    [Header("Links")]
    [SerializeField] private List<GameObject> Generation_Tiles = new List<GameObject>();
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private GameObject speedUpText;
    [SerializeField] private Transform target;

    [SerializeField] private int level = 1;
    [Header("Parameters")]
    [SerializeField] private int currentGameModeIndex;
    [SerializeField] private float gen_Delay;
    [SerializeField] private bool canIncrementGenDelay = true;
    /// <summary>
    /// Unless this is set in the Inspector, the first cycle after Start does not raise the level.
    /// </summary>
    [SerializeField] private bool canIncremenetLevel;

    [Space]
    [Range(0, 5)]
    [SerializeField] private int aliasing_trigger;
    private int rolled_1;
    private int rolled_2;
    private int rotation;

    [Header("Singleton")]
    GameManager gameManager;

    [Header("Gen_Paremeters")]
    public Vector3 center_Position;
    [SerializeField] private int increment;
    [SerializeField] private List<GameObject> junk_collections = new List<GameObject>();

    [Space]
    [SerializeField] private GameObject null_Tile;
    [SerializeField] private float spacing;

    /// <summary>
    /// The five rolled prefab indexes for the centre, +x, -x, +z and -z slots, in that order.
    /// </summary>
    [SerializeField] private int[] memmory = new int[5];

    [Header("Aliasing")]
    [SerializeField] private int good_value_1;
    [SerializeField] private int good_value_2;

    [Space]
    [SerializeField] private int bad_value_1;
    [SerializeField] private int bad_value_2;

    [SerializeField] private List<int> bad_indexes_to_change = new List<int>();
    [SerializeField] private List<int> good_indexes_to_change = new List<int>();

    [SerializeField] private List<int> holder = new List<int>();

    private int hold;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        gameManager = GameManager.instance;

        currentGameModeIndex = gameManager.DefineGameModeIndex();

        // If good_value_2 starts at 0, modes 0 to 5 give the good pairs (0,1), (0,2), (0,3),
        // (1,2), (1,3) and (2,3). The first two branches add to the serialized value, so a
        // non-zero Inspector value shifts those pairs.
        if (currentGameModeIndex < 3)
        {
            good_value_1 = 0;
            good_value_2 += currentGameModeIndex + 1;
        }
        else if (currentGameModeIndex < 5)
        {
            good_value_1 = 1;
            good_value_2 += currentGameModeIndex - 1;
        }
        else
        {
            good_value_1 = 2;
            good_value_2 = 3;
        }

        // The bad classes are the two values from 0 to 3 not chosen as good. A pair outside these
        // six cases leaves the bad values unchanged.
        if (good_value_1 == 0 && good_value_2 == 1)
        {
            bad_value_1 = 2;
            bad_value_2 = 3;
        }
        else if (good_value_1 == 0 && good_value_2 == 2)
        {
            bad_value_1 = 1;
            bad_value_2 = 3;
        }
        else if (good_value_1 == 0 && good_value_2 == 3)
        {
            bad_value_1 = 1;
            bad_value_2 = 2;
        }
        else if (good_value_1 == 1 && good_value_2 == 2)
        {
            bad_value_1 = 0;
            bad_value_2 = 3;
        }
        else if (good_value_1 == 1 && good_value_2 == 3)
        {
            bad_value_1 = 0;
            bad_value_2 = 2;
        }
        else if (good_value_1 == 2 && good_value_2 == 3)
        {
            bad_value_1 = 0;
            bad_value_2 = 1;
        }

        // Each run of Instantiate_Timer starts the next run at its end.
        StartCoroutine(Instantiate_Timer());
    }

    public int GetCurretnGameModeIndex()
    {
        return currentGameModeIndex;
    }

    private void Instantiate_Logic()
    {
        for (int i = 0; i < memmory.Length; i++)
        {
            memmory[i] = Random.Range(0, 20);
        }

        Aliasing();

        // 1 to 4 quarter turns, so each tile faces 90, 180, 270 or 360 degrees about y.
        rotation = Random.Range(1, 5);

        // Grid coordinates are multiplied by increment, while y is used unscaled.
        junk_collections.Add(
            Instantiate(
                Generation_Tiles[memmory[0]],
                new Vector3(center_Position.x * increment,
                center_Position.y,
                center_Position.z * increment), Quaternion.Euler(new Vector3(0, 90 * rotation, 0))));

        rotation = Random.Range(1, 5);

        junk_collections.Add(
            Instantiate(
                Generation_Tiles[memmory[1]],
                new Vector3((center_Position.x + 1) * increment,
                center_Position.y,
                center_Position.z * increment), Quaternion.Euler(new Vector3(0, 90 * rotation, 0))));

        rotation = Random.Range(1, 5);

        junk_collections.Add(
            Instantiate(
                Generation_Tiles[memmory[2]],
                new Vector3((center_Position.x - 1) * increment,
                center_Position.y,
                center_Position.z * increment), Quaternion.Euler(new Vector3(0, 90 * rotation, 0))));

        rotation = Random.Range(1, 5);

        junk_collections.Add(
            Instantiate(
                Generation_Tiles[memmory[3]],
                new Vector3(center_Position.x * increment,
                center_Position.y,
                (center_Position.z + 1) * increment), Quaternion.Euler(new Vector3(0, 90 * rotation, 0))));

        rotation = Random.Range(1, 5);

        junk_collections.Add(
            Instantiate(
                Generation_Tiles[memmory[4]],
                new Vector3(center_Position.x * increment,
                center_Position.y,
                (center_Position.z - 1) * increment), Quaternion.Euler(new Vector3(0, 90 * rotation, 0))));

        Null_Crossings();
    }

    private IEnumerator Instantiate_Timer()
    {
        foreach (GameObject g in junk_collections)
        {
            Destroy(g);
        }

        // Rounds x to the nearest 20-unit cell, and a remainder of exactly 10 rounds down. For x =
        // 55: 55 / 20 gives 2 with remainder 15, so the cell is 3. For x = -47: 2 with remainder
        // 7, so 2, then -2 once the sign is restored.
        hold = (int)(Mathf.Abs(target.transform.position.x) / 20);
        if (Mathf.Abs(target.transform.position.x) % 20 > 10)
        {
            hold += 1;
        }
        if (target.transform.position.x < 0)
        {
            hold *= -1;
        }

        center_Position.x = hold;

        hold = (int)Mathf.Abs(target.transform.position.z / 20);
        if (Mathf.Abs(target.transform.position.z) % 20 > 10)
        {
            hold += 1;
        }
        if (target.transform.position.z < 0)
        {
            hold *= -1;
        }

        center_Position.z = hold;

        Instantiate_Logic();

        // WaitForSeconds counts scaled time, so generation stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(gen_Delay);

        // With level starting at 1, the delay shrinks at levels 5, 10, … 75. That is fifteen steps
        // of 0.2 seconds, 3 seconds in all, and after that the delay stays fixed.
        if (level > 75)
        {
            canIncrementGenDelay = false;
        }

        if (canIncremenetLevel)
        {
            level++;

            UptadeLevelText();

            if (level % 5 == 0 && canIncrementGenDelay)
            {
                gen_Delay -= .2f;
                speedUpText.GetComponent<Animation>().Play();
            }
        }
        else { canIncremenetLevel = true; }

        // Starting a new coroutine repeats the cycle until the object is deactivated or destroyed.
        StartCoroutine(Instantiate_Timer());
    }

    private void Aliasing()
    {
        for (int i = 0; i < memmory.Length; i++)
        {
            if (memmory[i] % 4 != good_value_1 && memmory[i] % 4 != good_value_2)
            {
                bad_indexes_to_change.Add(i);
            }
            else { good_indexes_to_change.Add(i); }
        }

        // Each pass rewrites one random bad slot to a good class and drops it from the list, until
        // aliasing_trigger bad slots remain. For example, with a trigger of 2 and four bad slots,
        // two are rewritten. The new value is a class plus 4 times 0 to 4, so it stays within 0 to
        // 19.
        for (int i = bad_indexes_to_change.Count; i > aliasing_trigger; i--)
        {
            rolled_1 = Random.Range(0, bad_indexes_to_change.Count);
            rolled_2 = Random.Range(0, 2);

            if (rolled_2 == 0)
            {
                rolled_2 = good_value_1 + 4 * Random.Range(0, 5);
                memmory[bad_indexes_to_change[rolled_1]] = rolled_2;
            }
            else if (rolled_2 == 1)
            {
                rolled_2 = good_value_2 + 4 * Random.Range(0, 5);
                memmory[bad_indexes_to_change[rolled_1]] = rolled_2;
            }

            for (int j = 0; j < bad_indexes_to_change.Count; j++)
            {
                if (j != rolled_1)
                {
                    holder.Add(bad_indexes_to_change[j]);
                }
            }

            // Taking the rolled entry out of the list means no slot is rewritten twice.
            bad_indexes_to_change = holder;
            holder = new List<int>();

            if (bad_indexes_to_change.Count == 0) { break; }
        }
        // Turns surplus good slots into bad classes until 5 - aliasing_trigger good slots remain.
        // Good and bad counts add up to five, so at most one of the two loops runs. With a trigger
        // from 0 to 5, exactly aliasing_trigger slots end up bad.
        for (int i = good_indexes_to_change.Count; i > 5 - aliasing_trigger; i--)
        {
            rolled_1 = Random.Range(0, good_indexes_to_change.Count);
            rolled_2 = Random.Range(0, 2);

            if (rolled_2 == 0)
            {
                rolled_2 = bad_value_1 + 4 * Random.Range(0, 5);
                memmory[good_indexes_to_change[rolled_1]] = rolled_2;
            }
            else if (rolled_2 == 1)
            {
                rolled_2 = bad_value_2 + 4 * Random.Range(0, 5);
                memmory[good_indexes_to_change[rolled_1]] = rolled_2;
            }

            for (int j = 0; j < good_indexes_to_change.Count; j++)
            {
                if (j != rolled_1)
                {
                    holder.Add(good_indexes_to_change[j]);
                }
            }

            good_indexes_to_change = holder;
            holder = new List<int>();

            if (good_indexes_to_change.Count == 0) { break; }
        }

        bad_indexes_to_change = new List<int>();
        good_indexes_to_change = new List<int>();
    }

    private void UptadeLevelText()
    {
        levelText.text = "Level: " + level.ToString();
    }

    /// <summary>
    /// One block sits at each diagonal cell, pushed outward by spacing. One more sits two cells out
    /// along each axis, stretched three times wider across that axis.
    /// </summary>
    private void Null_Crossings()
    {
        Crossings(1, 1, spacing, spacing, 1, 1);
        Crossings(1, -1, spacing, -spacing, 1, 1);
        Crossings(-1, 1, -spacing, spacing, 1, 1);
        Crossings(-1, -1, -spacing, -spacing, 1, 1);

        Crossings(0, 2, 0, spacing, 3, 1);
        Crossings(0, -2, 0, -spacing, 3, 1);

        Crossings(2, 0, spacing, 0, 1, 3);
        Crossings(-2, 0, -spacing, 0, 1, 3);
    }

    /// <summary>
    /// The block sits 13 above center_Position.y, at (offset + centre) * increment + spacing on x
    /// and z. Its size is 20 times each scale factor on x and z, with a height of 3, so a scale of
    /// 3 gives 60 units.
    /// </summary>
    private void Crossings(int x_offset, int z_offset, float x_spacing, float z_spacing, int x_scale, float z_scale)
    {
        junk_collections.Add
            (Instantiate(null_Tile, 
            new Vector3(((x_offset + center_Position.x) * increment) + x_spacing,
            (center_Position.y + 13),
            ((z_offset + center_Position.z) * increment) + z_spacing), Quaternion.identity));

        junk_collections[junk_collections.Count - 1].transform.localScale = new Vector3(20 * x_scale, 3, 20 * z_scale);
    }
}
