using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: loads the boot scene, runs frames and passes on typed keys,
/// clicks and pointer moves, one command a line. After a key, click or pointer move the game runs
/// on for a tenth of a second, as it would before a player's next input.
/// </summary>
public static class Program
{
    const string usage = "commands: wait S | key Tab|Return|Escape | click NAME | hover NAME | leave NAME | show | quit";
    const int framesAfterInput = 6;
    static string sceneName = "";

    /// <summary>
    /// An optional seed repeats a run; frames are a fixed 1/60 s.
    /// </summary>
    public static void Main(string[] args)
    {
        int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
        Console.WriteLine("seed " + seed + "; " + usage);
        Start(seed);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Execute(line.Trim());
    }

    /// <summary>
    /// Starts a new game from the boot scene and runs until the first biome is loaded.
    /// </summary>
    public static void Start(int seed)
    {
        Engine.Reset();
        sceneName = "";
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        SceneManager.LoadScene("boot");
        Frame();
        Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
                        Frame();
                    return;
                }
                break;
            case "key":
                if (Enum.TryParse(argument, out KeyCode key))
                {
                    Input.PressKey(key);
                    AfterInput();
                    return;
                }
                break;
            case "click":
                Click(argument);
                return;
            case "hover":
            case "leave":
                Point(argument, words[0] == "hover");
                return;
            case "show":
                Console.WriteLine("scene " + sceneName + ", time " + Time.time.ToString("0.##", CultureInfo.InvariantCulture) + ":");
                Engine.Show();
                Frame();
                return;
        }
        Console.WriteLine(usage);
    }

    static void Frame()
    {
        Engine.Frame();
        if (SceneManager.GetActiveScene().name != sceneName)
        {
            sceneName = SceneManager.GetActiveScene().name;
            Console.WriteLine("-- scene " + sceneName + " --");
        }
    }

    static void AfterInput()
    {
        for (int i = 0; i < framesAfterInput; i++)
            Frame();
    }

    /// <summary>
    /// A click on a button that is not interactable does nothing.
    /// </summary>
    static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
            return;
        }
        if (button.interactable)
        {
            EventSystem.current.SetSelectedGameObject(button.gameObject);
            Run(button.onClick.Invoke);
        }
        AfterInput();
    }

    /// <summary>
    /// The pointer moves onto or off the object; the event goes to the nearest handler up its
    /// parents, as Unity's event system sends it.
    /// </summary>
    static void Point(string name, bool enter)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        Input.mousePosition = target.transform.position;
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            if (enter && t.GetComponent<IPointerEnterHandler>() is IPointerEnterHandler enterHandler)
            {
                Run(() => enterHandler.OnPointerEnter(new PointerEventData(EventSystem.current)));
                break;
            }
            if (!enter && t.GetComponent<IPointerExitHandler>() is IPointerExitHandler exitHandler)
            {
                Run(() => exitHandler.OnPointerExit(new PointerEventData(EventSystem.current)));
                break;
            }
        }
        AfterInput();
    }

    static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
