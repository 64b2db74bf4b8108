// Starts the main scene on the engine stand-in and reads commands from standard input:
// click NAME, key NAME, ui NAME, wait SECONDS, show, quit.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Index of the next log entry to print; it persists between show commands so each one prints
    /// only new entries.
    /// </summary>
    private static int _logShown;

    public static void Main()
    {
        // A returning player's saved progress, as the device's preferences hold it.
        PlayerPrefsElite.SetInt("max_level", 5);
        PlayerPrefsElite.SetInt("bank_coins", 150);

        // Run takes seconds, as wait uses it; the scene runs half a second before the first
        // prompt.
        MainScene.Load();
        EngineHost.Run(0.5f);
        Console.WriteLine("Main scene started. Commands: click NAME, key NAME, ui NAME, wait SECONDS, show, quit");

        string line;
        // The loop ends at end of input, when ReadLine returns null, or on quit.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so command scripts can hold
            // comments.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // Only the first space splits, so "click Foo Bar" keeps "Foo Bar" as the argument; a
            // lone word like "show" gets an empty argument.
            string[] parts = line.Split(' ', 2);
            string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "click":
                    Click(argument);
                    break;
                case "key":
                    KeyCode key;
                    // Enum.TryParse here is case-sensitive: "Escape" matches and "escape" does
                    // not.
                    if (Enum.TryParse(argument, out key))
                    {
                        EngineHost.PressKey(key);
                        EngineHost.Step();
                    }
                    else
                    {
                        Console.WriteLine("No key named " + argument);
                    }
                    break;
                case "ui":
                    CanvasUIManager.Instance.ShowUI(argument);
                    EngineHost.Step();
                    break;
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" parse the same on every locale.
                    if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        EngineHost.Run(seconds);
                    }
                    else
                    {
                        Console.WriteLine("Not a number of seconds: " + argument);
                    }
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("Unknown command: " + parts[0]);
                    break;
            }
        }
    }

    private static void Click(string pName)
    {
        GameObject target = MainScene.Find(pName);
        if (target == null)
        {
            Console.WriteLine("No visible object named " + pName);
            return;
        }
        // The first matching component wins: a Button is clicked, a Toggle is flipped, and a
        // pointer-down handler gets a new PointerEventData. Anything else prints a message and
        // returns without a Step.
        if (target.GetComponent<Button>() != null)
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (target.GetComponent<Toggle>() != null)
        {
            target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
        }
        else if (target.GetComponent<IPointerDownHandler>() != null)
        {
            target.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
        }
        else
        {
            Console.WriteLine(pName + " is not a button or a toggle");
            return;
        }
        EngineHost.Step();
    }

    // The visible UIs with their texts, buttons and toggles, then the log since the last show.
    private static void Show()
    {
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // A root counts as a screen if it has CanvasUI or MidavikAd, or IAPTestUI while its
            // camera object is active; inactive screens are absent from FindObjectsOfType.
            bool isScreen = root.GetComponent<CanvasUI>() != null || root.GetComponent<MidavikAd>() != null
                || (root.GetComponent<IAPTestUI>() != null && root.GetComponent<IAPTestUI>()._camera.gameObject.activeSelf);
            if (!isScreen)
            {
                continue;
            }
            string items = string.Empty;
            // Includes the root itself. An object with both a Button and a Text is listed only as
            // a button, and a screen with none of these prints nothing.
            foreach (Transform part in root.GetComponentsInChildren<Transform>())
            {
                if (part.GetComponent<Button>() != null)
                {
                    items += " [" + part.name + "]";
                }
                else if (part.GetComponent<Toggle>() != null)
                {
                    items += " " + part.name + (part.GetComponent<Toggle>().isOn ? "(on)" : "(off)");
                }
                else if (part.GetComponent<Text>() != null)
                {
                    items += " " + part.name + "=\"" + part.GetComponent<Text>().text.Replace("\n", " | ") + "\"";
                }
            }
            if (items.Length > 0)
            {
                Console.WriteLine(root.name + ":" + items);
            }
        }
        for (; _logShown < EngineHost.Log.Count; _logShown++)
        {
            Console.WriteLine("  log: " + EngineHost.Log[_logShown]);
        }
    }
}
