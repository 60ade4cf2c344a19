/*
 * The game's build list, built in code as Unity would load each scene: 0 main menu, 1 gameplay,
 * 2 samples. There is no art: each object holds only the components the scripts use, and the
 * serialized fields are set as the scenes would set them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are copied below into the generator's gen_Delay and aliasing_trigger and into the
    /// player's health, slider and text.
    /// </summary>
    public const float GenDelay = 3.5f;
    public const int StartingHealth = 25;
    public const int AliasingTrigger = 2;
    /// <summary>The player starts at the origin, so this is also the camera's offset from it.</summary>
    public static readonly Vector3 CameraStart = new Vector3(0, 30, -25);

    /// <summary>Tile prefab i is of type i % 4: plain first and last, the three mixes between.</summary>
    public static readonly string[][] TileTags =
    {
        new[] { "Volcano", "VolcanoE", "VolcanoM", "VolcanoT", "Volcano" },
        new[] { "Toxic", "ToxicE", "ToxicM", "ToxicV", "Toxic" },
        new[] { "Electro", "ElectroM", "ElectroT", "ElectroV", "Electro" },
        new[] { "Magic", "MagicE", "MagicT", "MagicV", "Magic" },
    };

    /// <summary>
    /// Index 0 is the one the host loads when it is given no argument.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, MainMenu);
        Engine.Register(1, Gameplay);
        Engine.Register(2, Samples);
    }

    private static void MainMenu()
    {
        // The main menu and gameplay scenes each build their own SFX_Manager here.
        SoundManager();
        new GameObject("Canvas").AddComponent<MainMenuCanvas>();
    }

    private static void Gameplay()
    {
        SoundManager();

        var player = new GameObject("Player");
        // With gravity off, each fixed step moves the player only by its velocity. Its BoxCollider
        // is not a trigger, which makes the player the moving body that receives the tiles'
        // trigger messages.
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<BoxCollider>();
        var movement = player.AddComponent<PlayerMovement>();
        var slider = new GameObject("HealthSlider").AddComponent<Slider>();
        // The slider, the health field and the text all start from the same StartingHealth, so the
        // three agree before the first hit.
        slider.value = StartingHealth;
        var fillArea = new GameObject("FillArea");
        fillArea.AddComponent<Image>();
        var models = new GameObject[6];
        for (int i = 0; i < models.Length; i++)
        {
            models[i] = new GameObject($"Model {i}");
        }
        // Every Set here runs inside the scene's build code, before Load sends Awake, so the
        // scripts find these values in Awake as if the scene had stored them. A field name must
        // match exactly: a misspelled one makes GetField return null, and Set throws.
        Engine.Set(movement, "healthText", Label("HealthText", $"Health: {StartingHealth}"));
        Engine.Set(movement, "healthSlider", slider);
        Engine.Set(movement, "sliderFillArea", fillArea);
        Engine.Set(movement, "playerModels", models);
        Engine.Set(movement, "movementSpeed", 500f);
        Engine.Set(movement, "health", StartingHealth);

        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Set(manager, "player", player);
        // The array order is in-game, pause, lose. Each panel carries an Animation, so its Play
        // writes a line.
        Engine.Set(manager, "gamePlayPanels", new[] { Animated("InGamePanel"), Animated("PausePanel"), Animated("LosePanel") });

        var tiles = new List<GameObject>();
        for (int i = 0; i < 20; i++)
        {
            // A prefab stays out of the scene, so GameObject.Find, FindObjectsOfType and the
            // physics step never see it. Only copies that Instantiate makes take part.
            var tile = Engine.Prefab($"Tile {i}");
            // Row i % 4 picks the type, and column i / 4 runs from 0 to 4 for the 20 tiles. For
            // example, tile 6 gets TileTags[2][1] = "ElectroM", and tile 19 gets TileTags[3][4] =
            // "Magic".
            tile.tag = TileTags[i % 4][i / 4];
            var box = tile.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // The box covers y from 0 to 13 over a 20 by 20 footprint around the tile's origin.
            // For a tile at the origin the bounds are x -10..10, y 0..13, z -10..10. The player's
            // default unit box, at -0.5..0.5, overlaps it because -0.5 < 13 and 0 < 0.5.
            box.center = new Vector3(0, 6.5f, 0);
            box.size = new Vector3(20, 13, 20);
            tiles.Add(tile);
        }
        var nullTile = Engine.Prefab("Null Tile");
        // The null tile keeps the default unit box, so it is a much smaller trigger than the
        // regular tiles.
        nullTile.tag = "GravityBorder";
        nullTile.AddComponent<BoxCollider>().isTrigger = true;

        var generator = new GameObject("Generator").AddComponent<Generator>();
        Engine.Set(generator, "Generation_Tiles", tiles);
        Engine.Set(generator, "null_Tile", nullTile);
        Engine.Set(generator, "levelText", Label("LevelText", "Level: 1"));
        Engine.Set(generator, "speedUpText", Animated("SpeedUpText"));
        // The generator is handed the player's transform, not its object.
        Engine.Set(generator, "target", player.transform);
        Engine.Set(generator, "increment", 20);
        Engine.Set(generator, "gen_Delay", GenDelay);
        Engine.Set(generator, "aliasing_trigger", AliasingTrigger);

        var camera = new GameObject("Main Camera");
        // The camera starts at CameraStart, before FollowPlayer's Awake runs.
        camera.transform.position = CameraStart;
        Engine.Set(camera.AddComponent<FollowPlayer>(), "player", player);

        new GameObject("Canvas").AddComponent<GameCanvas>();
    }

    private static void Samples()
    {
        var sample = new GameObject("DropdownSample").AddComponent<DropdownSample>();
        var withPlaceholder = new GameObject("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // The -1 is set before Awake, so DropdownSample first sees this dropdown at -1. The
        // dropdown without a placeholder keeps whatever value it was created with.
        withPlaceholder.value = -1;
        Engine.Set(sample, "text", Label("Label", ""));
        Engine.Set(sample, "dropdownWithoutPlaceholder", new GameObject("Dropdown").AddComponent<TMP_Dropdown>());
        Engine.Set(sample, "dropdownWithPlaceholder", withPlaceholder);

        var image = new GameObject("FillImage").AddComponent<Image>();
        var number = new GameObject("FillText");
        number.AddComponent<Text>();
        // FillValueNumber sits on the same object as the Text that show reads as FillText. Its
        // TargetImage is the image whose fillAmount the host's fill command writes.
        number.AddComponent<FillValueNumber>().TargetImage = image;

        new GameObject("RotatingMesh").AddComponent<RotateMesh>();

        // Each input field gets its own validator. The host's type command appends to these fields
        // by object name.
        new GameObject("DigitInput").AddComponent<TMP_InputField>().inputValidator = new TMP_DigitValidator();
        new GameObject("PhoneInput").AddComponent<TMP_InputField>().inputValidator = new TMP_PhoneNumberValidator();
    }

    /// <summary>Sounds (0 click, 1 pause, 2 lose) and the theme, kept across scenes.</summary>
    private static void SoundManager()
    {
        var manager = new GameObject("SFX_Manager");
        var sound = manager.AddComponent<AudioSource>();
        // The object carries two AudioSources, and GetComponent<AudioSource> would return the
        // first. Both are therefore wired to SFX_Manager explicitly by field name.
        var music = manager.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "Theme" };
        var sfx = manager.AddComponent<SFX_Manager>();
        Engine.Set(sfx, "soundAudioSource", sound);
        Engine.Set(sfx, "musicAudioSource", music);
        Engine.Set(sfx, "audioList", new[] { new AudioClip { name = "Click" }, new AudioClip { name = "Pause" }, new AudioClip { name = "Lose" } });
        // Volumes line up with audioList by index: click 0.8, pause 0.6, lose 1.
        Engine.Set(sfx, "soundVolumeList", new[] { 0.8f, 0.6f, 1f });
        Engine.Set(sfx, "lowerThemeSongVolume", 0.2f);
        Engine.Set(sfx, "normalThemeSongVolume", 0.5f);
    }

    private static TextMeshProUGUI Label(string name, string text)
    {
        // Used for the texts the host later finds by object name in show.
        var label = new GameObject(name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static GameObject Animated(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<Animation>();
        return gameObject;
    }
}
