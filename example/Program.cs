/*
 * Drives the game from a console. Main sets the save folder, Host.Start registers the scenes, asks
 * for the menu and runs one frame, and then each input line goes to Host.Run with a status printed
 * after it. Run reads the first word as a command, acts on a named live object or on input state,
 * and for most commands runs one frame so the game reacts. Status reports player data, quality and
 * music, then either the open menu page or the level's objects, chosen by build index.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as Unity would, then reads commands from standard input, one a line, until the
/// input ends or the game quits; a short status follows each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Set before the first scene loads, since scripts woken by it may read or write the save
        // folder.
        Application.persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "laser-mirror-puzzle");
        Directory.CreateDirectory(Application.persistentDataPath);
        Host.Start();
        Console.WriteLine(Host.Status());
        string line;
        // Checking hasQuit first means a quit caused by the last command ends the loop without
        // waiting for more input; a null line means the input has ended.
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null) {
            // Any exception from a command, such as a word that is not a number or a name with no
            // live object, is reported and the loop carries on, still printing the status.
            try {
                Host.Run(line);
            }
            catch (Exception e) {
                Console.WriteLine("cannot do \"" + line + "\": " + e.Message);
            }
            Console.WriteLine(Host.Status());
        }
    }
}

/// <summary>The host's part: the scenes, the frames and the player's input as typed commands.</summary>
public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("LevelSelect");
        // LoadScene only records the scene; this frame builds it, then wakes and starts its
        // scripts.
        Engine.Frame();
    }

    /// <summary>
    /// click NAME, toggle NAME, slider NAME VALUE, key escape and press BUTTON run one frame;
    /// hold BUTTON, release BUTTON and axis NAME VALUE set input that stays; wait N runs N frames.
    /// </summary>
    public static void Run(string line)
    {
        // For "slider Music 0.5" this gives w = [slider, Music, 0.5], arg "Music" and number 0.5;
        // for "wait 3" number stays 0 and the lookup for "3" finds nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? w[1] : "";
        float number = w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 0f;
        // Find sees only live objects, so a name on an inactive page gives null.
        GameObject target = GameObject.Find(arg);
        switch (w.Length > 0 ? w[0] : "") {
            case "click":
                var button = target == null ? null : target.GetComponent<Button>();
                // A button that is not interactable counts as missing, and no frame runs.
                if (button == null || !button.interactable) {
                    Console.WriteLine("no button to press: " + arg);
                    return;
                }
                button.onClick.Invoke();
                break;
            case "toggle":
                // This acts like a toggle group: every other toggle under the same parent is
                // turned off before the chosen one is turned on, so "toggle High" leaves Low and
                // Medium off and High on.
                var toggle = target.GetComponent<Toggle>();
                foreach (var other in Children<Toggle>(target.transform.parent).Where(t => t != toggle))
                    other.isOn = false;
                toggle.isOn = true;
                break;
            case "slider":
                target.GetComponent<Slider>().value = number;
                break;
            case "key":
                Input.SetKeyDown(KeyCode.Escape);
                break;
            case "press":
                Input.SetButtonDown(arg);
                break;
            case "hold":
            case "release":
                // Both commands share this line; the state stays set across frames, so no frame
                // runs here.
                Input.SetButton(arg, w[0] == "hold");
                return;
            case "axis":
                Input.SetAxis(arg, number);
                return;
            case "wait":
                // A count of 0 or less runs no frame, and the loop stops early if the game quits.
                for (int i = int.Parse(arg); i > 0 && !Engine.hasQuit; i--)
                    Engine.Frame();
                return;
            default:
                Console.WriteLine("commands: click NAME, toggle NAME, slider NAME VALUE, key escape, press BUTTON, " +
                    "hold BUTTON, release BUTTON, axis NAME VALUE, wait N");
                return;
        }
        // Only commands that break out of the switch reach this point, and each runs exactly one
        // frame.
        Engine.Frame();
    }

    /// <summary>The scene and the saved data, then the open page or the level's state.</summary>
    public static string Status()
    {
        PlayerData data = PlayerData.instance;
        AudioManager audio = AudioManager.instance;
        // Lists each playing source among the menu track and the ambient tracks by name and
        // volume, for example "MainMenu 1.00".
        string music = audio == null ? "" : string.Join(", ", new[] { audio.mainMenu }.Concat(audio.gamePlayAmbient)
            .Where(s => s.isPlaying).Select(s => s.gameObject.name + " " + s.volume.ToString("0.00", CultureInfo.InvariantCulture)));
        Scene scene = SceneManager.GetActiveScene();
        return $"scene {scene.name} | keys {data.keys}/{data.keySlots} coins {data.coins} levels {data.levelsCompleted}" +
            $" | quality {QualitySettings.GetQualityLevel()} | music {music}\n" +
            (scene.buildIndex == 0 ? MenuStatus() : LevelStatus());
    }

    static string MenuStatus()
    {
        // The open page is the first UIManager state whose own object is active.
        CanvasGroup page = UIManager.instance.states.FirstOrDefault(s => s.gameObject.activeSelf);
        if (page == null) return "no page open";
        var parts = Children<Text>(page.transform).Select(t => t.gameObject.name + " " + t.text).ToList();
        // The page's index in states is the number that EnableCanvas takes.
        parts.Insert(0, $"page {Array.IndexOf(UIManager.instance.states, page)} {page.gameObject.name}");
        var levels = page.GetComponent<LevelsUI>();
        if (levels != null)
            parts.Add("open: " + string.Join(" ", levels.levelButtons.Where(b => b.interactable).Select(b => b.gameObject.name)));
        return string.Join(" | ", parts);
    }

    static string LevelStatus()
    {
        // The first live LineRenderer in a level is the laser's, and its last point is where the
        // beam stops.
        var line = UnityEngine.Object.FindObjectOfType<LineRenderer>();
        string beam = line == null || line.positionCount == 0 ? "none"
            : line.positionCount + " points, end " + line.GetPosition(line.positionCount - 1);
        // Doors are measured by their y scale, which is 3 when a door is closed.
        string Height(string name) => GameObject.Find(name).transform.localScale.y.ToString("0.00", CultureInfo.InvariantCulture);
        // The Light object starts inactive and Find sees only live objects, so "on" means
        // something has activated it.
        return $"player {GameObject.Find("Player").transform.position} | beam {beam} | Door {Height("Door")} Gate {Height("Gate")}" +
            $" | light {(GameObject.Find("Light") != null ? "on" : "off")}" +
            $" | shown: {string.Join(", ", Scenes.panels.Where(p => p != null && p.activeInHierarchy).Select(p => p.name))}";
    }

    /// <summary>The components of that kind on the children of parent.</summary>
    static T[] Children<T>(Transform parent)
    {
        // Only direct children are searched, and those without the component are skipped.
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<T>())
            .Where(c => c != null).ToArray();
    }
}
