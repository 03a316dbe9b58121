// The host's part of the Unity engine, which can't run here: it builds the scenes as the Inspector
// would, turns typed lines into clicks, key presses and waits, and prints the screen after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main registers the scenes, loads the intro and runs an empty line so its first screen prints
/// before any input; each console line after that goes through Run, which the tests also call
/// directly.
/// </summary>
public static class Program
{
    const float frame = 0.02f;

    public static void Main()
    {
        // Registration has to come before LoadScene, which otherwise only prints that the scene
        // has not been added.
        Register();
        SceneManager.LoadScene("intro");
        Run("");
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line.Trim());
    }

    // one typed line: a button, a key for one frame or a wait; then a frame and the screen
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a line that is exactly a KeyCode name, such as Insert, becomes a key, and it is
        // held for the closing frame alone.
        KeyCode[] keys = Enum.GetNames<KeyCode>().Contains(line) ? new[] { Enum.Parse<KeyCode>(line) } : new KeyCode[0];
        // The first scene script that declares a public instance method of exactly that name, such
        // as btnNext; inherited methods don't match, and scripts on inactive objects aren't
        // skipped.
        MonoBehaviour script = Player.Behaviours().FirstOrDefault(b => b.GetType().GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        // A wait runs frames until it reaches the time, rounding up: wait 0.05 is 2.5 frames, so
        // three, and the closing frame makes four; lines matching nothing are reported unless
        // empty or a key name.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
            for (int i = 0; i < seconds / frame; i++) Player.Frame(frame);
        else if (script)
            Player.Call(script, line);
        else if (line != "" && keys.Length == 0)
            Console.WriteLine("unknown: " + line);
        // Every line ends with one frame, so new objects get Start and every live script gets
        // Update before the screen prints.
        Player.Frame(frame, keys);
        Console.WriteLine("[" + Player.sceneName + "]");
        foreach (GameObject g in Player.scene)
            Console.WriteLine("  " + Show(g));
    }

    /// <summary>
    /// A Text shows its string and a Slider its value, and neither shows a position; a TextMesh
    /// adds its string and colour; anything inactive itself or through an ancestor is marked
    /// hidden.
    /// </summary>
    static string Show(GameObject g)
    {
        Text text = g.GetComponent<Text>();
        Slider slider = g.GetComponent<Slider>();
        TextMesh label = g.GetComponent<TextMesh>();
        string shown = g.name;
        if (text) shown += " \"" + text.text + "\"";
        if (slider) shown += " " + slider.value;
        if (label) shown += " \"" + label.text + "\" " + label.color;
        if (!text && !slider) shown += " at " + g.transform.position;
        return g.activeInHierarchy ? shown : shown + " (hidden)";
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        // With no parent, null is passed and the object stays at the root.
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject Zombie(string name)
    {
        // A prefab stays out of the scene, so it is neither printed nor run by Frame; only its
        // clones are.
        GameObject prefab = GameObject.Prefab(name);
        prefab.AddComponent<zombie>();
        return prefab;
    }

    // the scenes, built as the Inspector would
    public static void Register()
    {
        Player.scenes["intro"] = () => Make<intro>("intro").cena = "menu";

        Player.scenes["menu"] = () =>
        {
            mainManage shop = Make<mainManage>("shop");
            shop.coinText = Make<Text>("coins");
            shop.propertyUI = Make("upgrades");
            shop.lifeSlider = Make<Slider>("life bar", shop.propertyUI);
            shop.pieceTextLife = Make<Text>("life price", Make("life price icon", shop.propertyUI));
            shop.atkSlider = Make<Slider>("attack bar", shop.propertyUI);
            shop.pieceTextAtk = Make<Text>("attack price", Make("attack price icon", shop.propertyUI));
            shop.speedSlider = Make<Slider>("speed bar", shop.propertyUI);
            shop.pieceTextSpeed = Make<Text>("speed price", Make("speed price icon", shop.propertyUI));
            shop.lockText = Make("lock");
            shop.unlockText = Make<Text>("unlock text", shop.lockText);
            shop.skillText = Make<Text>("skill");
            shop.succesText = Make<Text>("success");
            shop.succesText.gameObject.SetActive(false);
            shop.noMoneyUI = Make("no money");
            shop.noMoneyUI.SetActive(false);
            shop.createPoint = Make("create point").transform;
            shop.createPoint.position = new Vector3(0, 0, 5);
            shop.target = Make("target").transform;
            shop.target.position = new Vector3(0, 0, -5);
            // These four arrays run in parallel, one entry per zombie; zombieXS scales prices, so
            // runner's base 10 becomes 12.5 and is charged 12, while brute needs level 3 and has
            // no skill text.
            shop.zombieObj = new[] { Zombie("walker"), Zombie("runner"), Zombie("brute") };
            shop.skillStr = new[] { "Bite", "Sprint", null };
            shop.zombieXS = new[] { 1f, 1.25f, 2f };
            shop.zombieUnlockLevel = new[] { 1, 1, 3 };
        };

        Player.scenes["game"] = () =>
        {
            GameObject walker = Make("zombie");
            walker.AddComponent<zombie>();
            walker.AddComponent<existTime>();
            // The label test expects the label one unit below the walker on z, at (2, 0, 5).
            walker.transform.position = new Vector3(2, 0, 6);
            walker.transform.localScale = new Vector3(1, 2, 2);
            name label = Make<name>("label");
            Make<TextMesh>("nameText", label.gameObject);
            // The label test only checks that the shown colour is one of these three.
            label.colorList.AddRange(new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) });
            label.nameText = "Walker";
            label.parentObj = walker.transform;
        };
    }
}
