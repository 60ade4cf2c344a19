/*
 * The host: does Unity's part for the scripts in src/. It loads a scene of the build list (0, or the
 * build index given as the first argument), then reads one command a line until the input ends or
 * the game quits, running the frames at 60 a second and turning keys, axes and clicks into calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed after any line that matches no case below, an empty line included.
    /// </summary>
    private const string Usage = "commands: frames N | press Escape | hold Horizontal|Vertical -1|0|1 | click Type.Method"
        + " | select OBJECT N | fill AMOUNT | type OBJECT CHARS | show";

    public static void Main(string[] args)
    {
        // Scenes must be registered first, because Begin builds the chosen scene at once and runs
        // its first frame. A first argument that is not a number makes int.Parse throw, and an
        // index with no registered scene fails when Begin looks it up.
        Scenes.Register();
        Engine.Begin(args.Length > 0 ? int.Parse(args[0]) : 0);

        string line;
        // The quit flag is checked before each read, so a command that ends the game stops the
        // loop without waiting for more input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets words be separated by several spaces. An empty line gives an
            // empty array, which matches no case and prints the usage.
            if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine(Usage);
            }
        }
    }

    private static bool Run(string[] words)
    {
        // FirstOrDefault gives null for an empty array, and null falls through to default.
        switch (words.FirstOrDefault())
        {
            case "frames" when words.Length == 2 && int.TryParse(words[1], out int count):
                Engine.Frames(count);
                return true;
            // Enum.TryParse also accepts a number. IsDefined then turns away a number that names
            // no KeyCode member, so such a line prints the usage instead of pressing an unknown
            // key.
            case "press" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                Engine.Press(key);
                return true;
            // The patterns allow only these two axes and these three values, so int.Parse on the
            // next line cannot fail. The value stays held until another hold changes it: "hold
            // Horizontal 1" keeps pushing right until "hold Horizontal 0".
            case "hold" when words.Length == 3 && words[1] is "Horizontal" or "Vertical" && words[2] is "-1" or "0" or "1":
                Engine.Hold(words[1], int.Parse(words[2]));
                return true;
            case "click" when words.Length == 2:
                return Click(words[1]);
            // When no active object has that name, or it has no TMP_Dropdown, Find gives null. The
            // pattern then fails and the line prints the usage.
            case "select" when words.Length == 3 && int.TryParse(words[2], out int value) && Find<TMP_Dropdown>(words[1]) is TMP_Dropdown dropdown:
                dropdown.value = value;
                return true;
            // The invariant culture reads "0.5" the same on every machine, and "0,5" fails. The
            // first FillValueNumber among active objects is the one changed.
            case "fill" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float amount)
                && Object.FindObjectsOfType(typeof(FillValueNumber)).FirstOrDefault() is FillValueNumber fill:
                fill.TargetImage.fillAmount = amount;
                return true;
            case "type" when words.Length == 3 && Find<TMP_InputField>(words[1]) is TMP_InputField field:
                // Characters go in one at a time, as keystrokes would. The text is printed
                // afterwards so the result of all the appends can be seen.
                foreach (char ch in words[2])
                {
                    field.Append(ch);
                }
                Console.WriteLine($"{words[1]}: {field.text}");
                return true;
            case "show" when words.Length == 1:
                Show();
                return true;
            default:
                return false;
        }
    }

    /// <summary>A UI button's click: one frame, in which the public method on the active component of that type is called.</summary>
    private static bool Click(string target)
    {
        string[] parts = target.Split('.');
        // The target needs exactly one dot. The type is looked up by full name in the assembly
        // that defines GameManager, so "a.b.c" or an unknown type gives null and prints the usage.
        var type = parts.Length == 2 ? typeof(GameManager).Assembly.GetType(parts[0]) : null;
        // Only public instance methods taking no parameters are found. An overload with parameters
        // is ignored.
        var method = type?.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
        if (method == null)
        {
            return false;
        }

        var component = Object.FindObjectsOfType(type).FirstOrDefault();
        if (component == null)
        {
            // Returns true here, so a valid target with no live component reports that and prints
            // no usage.
            Console.WriteLine($"no active {parts[0]}");
        }
        else
        {
            // Engine.Click only queues the call. The frame that follows runs Update and then the
            // queued call, so each click command takes exactly one frame.
            Engine.Click(() => method.Invoke(component, null));
            Engine.Frame();
        }
        return true;
    }

    private static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}");
        if (Object.FindObjectsOfType(typeof(GameManager)).FirstOrDefault() is GameManager manager)
        {
            // GameObject.Find only sees active objects, so this lists the panels being shown at
            // the moment.
            string panels = string.Join(", ", new[] { "InGamePanel", "PausePanel", "LosePanel" }.Where(p => GameObject.Find(p) != null));
            Console.WriteLine($"status {manager.gameStatus}, panels: {panels}");
            // "hidden" is shown when Find gives null, that is, when the player is inactive or
            // absent.
            Console.WriteLine($"player: {GameObject.Find("Player")?.transform.position.ToString() ?? "hidden"}");
        }
        Describe<TextMeshProUGUI>("HealthText", t => $"{t.text}, {t.color}");
        Describe<TextMeshProUGUI>("LevelText", t => t.text);
        Describe<Transform>("Main Camera", t => t.position.ToString());
        // Only copies made by Instantiate carry the "(Clone)" suffix. The filter keeps the
        // generated tiles and leaves out the player's own non-trigger collider.
        foreach (var tile in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.name.EndsWith("(Clone)")))
        {
            Console.WriteLine($"tile {tile.gameObject.tag} at {tile.transform.position}");
        }
        // Newlines are flattened so that each entry stays on one output line.
        Describe<TextMeshProUGUI>("Label", t => t.text.Replace("\n", " "));
        Describe<Text>("FillText", t => t.text);
        Describe<Transform>("RotatingMesh", t => $"rotation {t.rotation}");
        Describe<TMP_InputField>("DigitInput", f => f.text);
        Describe<TMP_InputField>("PhoneInput", f => f.text);
    }

    /// <summary>
    /// Prints nothing when the object or component is missing, so show works in every scene, and
    /// each scene prints only the lines that apply to it.
    /// </summary>
    private static void Describe<T>(string name, Func<T, string> describe)
    {
        if (Find<T>(name) is T component)
        {
            Console.WriteLine($"{name}: {describe(component)}");
        }
    }

    private static T Find<T>(string name)
    {
        var gameObject = GameObject.Find(name);
        // A missing object gives default(T), which is null for the component types used here.
        return gameObject == null ? default : gameObject.GetComponent<T>();
    }
}
