/*
 * Builds the game's scene in code, then drives it from standard input. BuildScene resets the
 * engine and wires one shared GameData asset, inactive tagged prefabs, the gate manager, hero,
 * enemy and menus; the tests call it as well. Main plays one frame so every Start runs, prints the
 * resolution list, then reads one command per line. Run hands menu, dropdown and validator
 * commands straight to those components, and treats any other line as held keys plus an optional
 * frame count, played through Engine.Step and reported by State. A line that fails to parse prints
 * a notice and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the game's scene as the editor would, then plays it from typed
/// commands as the player's keyboard and the menus would.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame is 1/60 s, so a count of 60 frames plays one second of game time; Keys lists the
    /// only names Run accepts as held keys, the same names the Input stub matches.
    /// </summary>
    const float Frame = 1 / 60f;
    static readonly string[] Keys = { "a", "d", "w", "space", "left", "right", "up", "down" };

    public static void BuildScene()
    {
        // Reset must come first: each new GameObject joins the engine's scene list, so without it
        // a second build, as each test does, would pile onto the objects of the last one.
        Engine.Reset();
        // One GameData instance goes to the teleport and time machine prefabs and to the manager;
        // Instantiate copies components memberwise, so every gate copy holds this same reference.
        GameData data = ScriptableObject.CreateInstance<GameData>();
        data.TimeZones = 5;
        data.CurrentTimezone = 1;
        data.CorrectTimezone = 3;
        data.FragmentsCollected = 0;
        HealthBar healthBar = Add<HealthBar>("Canvas");
        healthBar.slider = healthBar.gameObject.AddComponent<Slider>();
        Add<TextMeshProUGUI>("TpCooldown");

        // Bullet copies get gravityScale 0, so the engine neither pulls them down nor clamps them
        // at y = 0, and they keep their firing velocity.
        GameObject bullet = Prefab("Bullet");
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        GameObject fragment = Prefab("Fragment");
        fragment.AddComponent<SpriteRenderer>();
        GameObject teleport = Prefab("Teleport");
        teleport.AddComponent<BoxCollider2D>().isTrigger = true;
        teleport.AddComponent<Teleport>().data = data;
        GameObject timeMachine = Prefab("TimeMachine");
        timeMachine.AddComponent<BoxCollider2D>().isTrigger = true;
        TimeMachine machine = timeMachine.AddComponent<TimeMachine>();
        machine.data = data;
        machine.Fragment = fragment;

        GameBehavior manager = Add<GameBehavior>("GameManager");
        manager.data = data;
        manager.Teleport = teleport;
        manager.TimeMachine = timeMachine;
        // Six spots on the ground for five gates, so GenerateGates leaves one spot unused each
        // time it runs.
        manager.GateSpots = new float[] { -16, -12, -8, 8, 12, 16 }.Select(x => new Vector3(x, 0, 0)).ToArray();
        manager.TimezoneText = Add<TextMeshProUGUI>("Timezone");

        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        // A 1 x 2 box against the enemy's default 1 x 1 box at x = -4 overlaps when the centres
        // are under 1 apart in x and under 1.5 in y; a hero at x = -3.5, y = 0 touches it.
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        player.AddComponent<Player>().bullet = bullet;
        GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.transform.position = new Vector3(-4, 0, 0);
        enemy.AddComponent<BoxCollider2D>();

        SettingsMenu menu = Add<SettingsMenu>("SettingsMenu");
        menu.audioMixer = new AudioMixer();
        menu.resolutionDropdown = menu.gameObject.AddComponent<TMP_Dropdown>();
        DropdownSample sample = Add<DropdownSample>("DropdownSample");
        Serialize(sample, "text", Add<TextMeshProUGUI>("SampleText"));
        Serialize(sample, "dropdownWithoutPlaceholder", Dropdown("DropdownWithoutPlaceholder", 0));
        Serialize(sample, "dropdownWithPlaceholder", Dropdown("DropdownWithPlaceholder", -1));
    }

    public static void Main()
    {
        BuildScene();
        Engine.Step(Frame);
        TMP_Dropdown resolutions = Find<SettingsMenu>("SettingsMenu").resolutionDropdown;
        Console.WriteLine("Resolutions: " + string.Join(", ", resolutions.options) + "; shown: " + resolutions.caption);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Empty entries are dropped, so an empty or all-space line gives no words,
                // words[0] throws IndexOutOfRangeException and the Cannot read notice is printed.
                Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.WriteLine("Cannot read \"" + line + "\"");
            }
        }
    }

    static string Run(string[] words)
    {
        SettingsMenu menu = Find<SettingsMenu>("SettingsMenu");
        switch (words[0])
        {
            case "resolution":
                menu.SetResolution(int.Parse(words[1]));
                return Display();
            case "fullscreen":
                if (words[1] != "on" && words[1] != "off")
                {
                    throw new FormatException();
                }
                menu.SetFullscreen(words[1] == "on");
                return Display();
            case "volume":
                // The invariant culture makes a dot the decimal separator whatever the machine's
                // locale, so "volume -20.5" reads the same everywhere.
                menu.SetVolume(float.Parse(words[1], CultureInfo.InvariantCulture));
                menu.audioMixer.GetFloat("Volume", out float volume);
                return "Mixer Volume: " + volume.ToString(CultureInfo.InvariantCulture) + " dB";
            case "sample":
                Find<TMP_Dropdown>("DropdownWithoutPlaceholder").value = int.Parse(words[1]);
                Find<TMP_Dropdown>("DropdownWithPlaceholder").value = int.Parse(words[2]);
                Find<DropdownSample>("DropdownSample").OnButtonClick();
                return Find<TMP_Text>("SampleText").text;
            case "digits":
                return Type(ScriptableObject.CreateInstance<TMP_DigitValidator>(), words[1]);
            case "phone":
                return Type(ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>(), words[1]);
        }
        // Any other command is key names with an optional frame count last: "d 30" holds d for 30
        // frames, "right up" holds both for one, "wait 60" holds nothing for 60. A negative count
        // plays no frame; a count too large for int fails TryParse, is taken as a key name and
        // rejected.
        int count = words.Length;
        if (int.TryParse(words[count - 1], out int frames))
        {
            count--;
        }
        else
        {
            frames = 1;
        }
        string[] keys = words.Take(count).Where(word => word != "wait").ToArray();
        if (keys.Except(Keys).Any())
        {
            throw new FormatException();
        }
        // Hold replaces the held set, so keys from the previous command are released; GetKeyDown
        // is true only on the first frame of a hold, and only if the key was not held on the frame
        // before.
        Input.Hold(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
        return State();
    }

    static string State()
    {
        Transform player = GameObject.Find("Player").transform;
        Slider bar = Find<HealthBar>("Canvas").slider;
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        string state = string.Format(CultureInfo.InvariantCulture, "t {0:F2}s  player {1} facing {2}  HP {3:F1}  bar {4:F1}/{5}  bullets {6}",
            Time.time, player.position, player.right.x > 0 ? "right" : "left", player.GetComponent<Player>().PlayerHp, bar.value, bar.maxValue, bullets.Length);
        if (bullets.Length > 0)
        {
            // FindGameObjectsWithTag keeps scene order and new copies join its end, so Last is the
            // most recent bullet.
            state += ", newest velocity " + bullets.Last().GetComponent<Rigidbody2D>().velocity;
        }
        state += "\n  cooldown \"" + Find<TMP_Text>("TpCooldown").text + "\"  " + Find<TMP_Text>("Timezone").text;
        foreach (GameObject fragment in GameObject.FindGameObjectsWithTag("Fragment"))
        {
            state += "\n  fragment " + fragment.GetComponent<SpriteRenderer>().color + " at " + fragment.transform.position;
        }
        IEnumerable<GameObject> gates = GameObject.FindGameObjectsWithTag("Teleport").Concat(GameObject.FindGameObjectsWithTag("TimeMachine"));
        return state + "\n  gates " + string.Join(", ", gates.Select(gate => gate.name + " " + gate.transform.position));
    }

    static string Display()
    {
        return "Resolution " + Screen.currentResolution.width + " x " + Screen.currentResolution.height + ", fullscreen " + (Screen.fullScreen ? "on" : "off");
    }

    /// <summary>
    /// Types the text a character at a time, as the input field hands each one to its validator.
    /// </summary>
    static string Type(TMP_InputValidator validator, string typed)
    {
        string text = "";
        int pos = 0;
        foreach (char ch in typed)
        {
            validator.Validate(ref text, ref pos, ch);
        }
        return "Text \"" + text + "\", caret " + pos;
    }

    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// An inactive object, tagged with its name, that the scripts copy.
    /// </summary>
    static GameObject Prefab(string name)
    {
        // The tag matches the name, so FindGameObjectsWithTag and DestroyTagged reach the copies,
        // which keep it, while the inactive prefab stays out of Live and is never found or
        // destroyed.
        GameObject prefab = new GameObject(name) { tag = name };
        prefab.SetActive(false);
        return prefab;
    }

    static TMP_Dropdown Dropdown(string name, int value)
    {
        TMP_Dropdown dropdown = Add<TMP_Dropdown>(name);
        dropdown.AddOptions(new List<string> { "Option A", "Option B", "Option C" });
        dropdown.value = value;
        return dropdown;
    }

    /// <summary>
    /// Sets a private serialized field, as Unity's serializer does when it loads the scene.
    /// </summary>
    static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
