/*
 * Drives the app from standard input, one command a line: Main starts it with a clock seed and
 * passes each line to Run until input ends. Run reads the first word as the command and the second
 * as an object name or number. The click, slide and touch commands act and then run one frame,
 * frames runs several, and mic, app and ads only change state. Any exception a command throws is
 * caught and printed, so the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: starts the app, runs its frames and takes a person's input as typed
/// commands, one a line (see README). A tap, a slide or a touch takes one frame.
/// </summary>
public static class Host
{
    static void Main()
    {
        // A clock seed makes each run's Random.Range sequence differ; calling Start with a fixed
        // seed repeats it.
        Start(Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start(int seed) => Engine.Start(Scenes.BuildOrder, Scenes.Persistent, seed);

    public static void Run(string line)
    {
        // Repeated spaces are dropped. An empty line has no first word, so the switch sees null
        // and lands in default.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : null;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    Button button = GameObject.Find(name)?.GetComponent<Button>();
                    // A missing object, a missing Button or a button that is not interactable is
                    // skipped, yet the frame below still runs.
                    if (button != null && button.interactable) button.onClick.Invoke();
                    Engine.Frame();
                    break;
                case "slide":
                    // Without a third word this throws IndexOutOfRangeException, which the catch
                    // prints.
                    GameObject.Find(name).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    Engine.Frame();
                    break;
                case "mic":
                    Microphone.heard = float.Parse(name, CultureInfo.InvariantCulture);
                    break;
                case "frames":
                    for (int i = int.Parse(name); i > 0; i--) Engine.Frame();
                    break;
                case "touch":
                    Touch(name);
                    Engine.Frame();
                    break;
                case "app":
                    Engine.Broadcast("OnApplicationPause", name == "pause");
                    break;
                case "ads":
                    AdsPlugin.Instance.Fill(name == "fill");
                    break;
                case "show":
                    Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    // With no name, every active root is printed with its subtree; with a name,
                    // only the first active object of that name is printed.
                    foreach (GameObject go in Engine.Objects().Where(g => name == null ? g.transform.parent == null : g.name == name).Take(name == null ? int.MaxValue : 1))
                        Show(go.transform, "");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run " + line + ": " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>The player meets the nearest active object of that name.</summary>
    static void Touch(string name)
    {
        GameObject player = GameObject.Find("PlayerSprite");
        Vector3 p = player.transform.position;
        GameObject target = Engine.Objects().Where(g => g.name == name)
            .OrderBy(g => Math.Abs(g.transform.position.x - p.x) + Math.Abs(g.transform.position.y - p.y)).FirstOrDefault();
        Collider2D collider = target.GetComponent<Collider2D>();
        if (collider.isTrigger) player.SendMessage("OnTriggerEnter2D", collider);
        else player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = target });
    }

    static void Show(Transform t, string indent)
    {
        Vector3 p = t.position;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Slider slider = t.GetComponent<Slider>();
        Button button = t.GetComponent<Button>();
        Console.WriteLine(indent + t.gameObject.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y)
            + (text != null ? " \"" + text.text + "\"" : "")
            + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "")
            + (slider != null ? " value " + slider.value.ToString(CultureInfo.InvariantCulture) : "")
            + (button != null && !button.interactable ? " (not interactable)" : ""));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, indent + "  ");
    }
}
