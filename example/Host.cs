// The host's part: starts the game at the menu, plays frames, delivers a player's actions and the physics' waypoint triggers, prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Seconds of game time played after each command and at start, so that scene loads, Start
    /// calls and short coroutines finish before the screen is printed. At the default 0.02 s step
    /// this is about 25 frames.
    /// </summary>
    public const float Settle = 0.5f;
    /// <summary>
    /// Holds, for each car, the index of the waypoint it will be driven to next. A missing key
    /// reads as 0, and cars made by a later scene load are new keys, so they start again from the
    /// first waypoint.
    /// </summary>
    static Dictionary<GameObject, int> nextWaypoint = new Dictionary<GameObject, int>();

    /// <summary>
    /// Reset has to come first because it empties the registered scenes and resources, which
    /// Register then fills again; scene 0 is the menu.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        nextWaypoint.Clear();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Play(Settle);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except wait and an unknown word ends with the Settle play below.
        switch (words[0])
        {
            case "tap":
                Tap(words[1], words.Skip(2).ToArray());
                break;
            case "wait":
                Engine.Play(Number(words[1]));
                // Returns here so the wait lasts exactly the given time, with no extra Settle
                // added.
                return;
            case "touch":
                Input.touching = true;
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "release":
                Input.touching = false;
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), 0, 0);
                break;
            case "press":
                Input.Press(words[1]);
                break;
            case "drive":
                Drive(words[1], int.Parse(words[2]));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Engine.Play(Settle);
    }

    /// <summary>
    /// Uses the invariant culture so that "0.5" parses the same way on any machine locale.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Tap(string handler, string[] args)
    {
        string[] parts = handler.Split('.');
        // Components on active objects are tried first, so when a type sits on both a shown and a
        // hidden object, the shown one wins. Only the first candidate is ever used.
        List<Component> candidates = Engine.Objects().SelectMany(g => g.GetComponents<Component>().Where(c => c.GetType().Name == parts[0]))
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).ToList();
        // Takes the first public method with the right name and argument count; overloads with the
        // same count are not told apart.
        MethodInfo method = candidates.Count == 0 ? null : candidates[0].GetType().GetMethods()
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            Console.WriteLine("no handler " + handler + " with " + args.Length + " argument(s) on the screen");
            return;
        }
        Component target = candidates[0];
        // Each word becomes a parameter value. A GameObject parameter takes an object by name, an
        // enum parses by member name, and anything else goes through Convert; for example, "3" for
        // an int parameter gives 3.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType == typeof(GameObject)
            ? Named(args[i], target.gameObject) : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Engine.Send(target, parts[1], values);
    }

    static GameObject Named(string name, GameObject near)
    {
        // Prefers an object under the tapped component's own object, then an active one, so a name
        // repeated in several panels resolves to the nearby one. No match gives null.
        return Engine.Objects().Where(g => g.name == name)
            .OrderBy(g => Under(g.transform, near.transform) ? 0 : 1).ThenBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    static bool Under(Transform t, Transform ancestor)
    {
        return t != null && (t == ancestor || Under(t.parent, ancestor));
    }

    static void Drive(string who, int count)
    {
        RaceManager race = Object.FindObjectOfType<RaceManager>();
        GameObject car = who == "player" ? race.playerCarObject.gameObject
            : Object.FindObjectsOfType<RCC_AICarController>()[int.Parse(who.Substring(2))].gameObject;
        // The container's direct children, in their order, form the route.
        Transform[] waypoints = GameObject.Find("Waypoints Container").transform.Cast<Transform>().ToArray();
        for (int i = 0; i < count; i++)
        {
            if (!car.GetComponent<RCC_CarControllerV3>().canControl)
            {
                Console.WriteLine(who + " does not move: its controller is off");
                return;
            }
            nextWaypoint.TryGetValue(car, out int next);
            // Wraps around: with 6 waypoints, after index 5 the next one is 0 again.
            nextWaypoint[car] = (next + 1) % waypoints.Length;
            car.transform.position = waypoints[next].position;
            // No physics runs here, so the car is placed on the waypoint and the trigger message
            // is delivered by hand, with one frame played after each.
            Engine.Send(car.GetComponent<RaceCarScript>(), "OnTriggerEnter", waypoints[next].GetComponent<Collider>());
            Engine.Frame();
        }
    }

    public static void Print()
    {
        Console.WriteLine("--- screen: " + Engine.SceneName + (Time.timeScale == 0 ? " (paused)" : "") + " ---");
        foreach (GameObject g in Engine.Objects().Where(g => g.activeInHierarchy))
        {
            // Objects with no panel name, button, text or image are left out of the listing.
            string shown = (g.name.StartsWith("PANEL_") ? " [panel]" : "") + (g.GetComponent<Button>() != null ? " [button]" : "")
                + (g.GetComponent<Text>() != null ? " \"" + g.GetComponent<Text>().text + "\"" : "");
            Image image = g.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                shown += " <" + image.sprite.name + ">";
            }
            // Only partly filled images show their fill amount, for example " fill 0.00" for an
            // empty NOS bar.
            if (image != null && image.fillAmount < 1)
            {
                shown += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (shown != "")
            {
                Console.WriteLine("  " + Path(g.transform) + shown);
            }
        }
        GI_Garage garage = Object.FindObjectOfType<GI_Garage>();
        if (garage != null && garage.currentCarObject != null)
        {
            Console.WriteLine("  garage: " + garage.myCar.carName + " at " + garage.currentCarObject.transform.localPosition);
        }
        foreach (RaceCarScript racer in Object.FindObjectsOfType<RaceCarScript>())
        {
            RCC_CarControllerV3 c = racer.GetComponent<RCC_CarControllerV3>();
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "  car {0} {1}: lap {2}, waypoints {3}, control {4}, gas {5} brake {6} steer {7}, nos {8}, velocity {9}, at {10}",
                racer.name, racer.thisCar.carType, racer.thisCar.currentLap, racer.thisCar.waypointsInCurrentLap.Count, c.canControl ? "on" : "off",
                c.gasInput, c.brakeInput, c.steerInput, racer.transform.Find("NOS").gameObject.activeSelf ? "on" : "off",
                racer.GetComponent<Rigidbody>().velocity, racer.transform.position));
        }
        RCC_Camera camera = Object.FindObjectOfType<RCC_Camera>();
        if (camera != null)
        {
            Console.WriteLine("  camera: follows " + (camera.playerCar != null ? camera.playerCar.name : "nothing")
                + ", distance " + camera.TPSDistance + ", height " + camera.TPSHeight);
        }
    }

    /// <summary>
    /// Builds the slash-separated path from the root down, for example Canvas/PANEL_TOP/Text_Coins.
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
