/*
 * Plays the scene from Program.BuildScene through the engine stub and checks the game's scripts by
 * what a player would see: hero position and facing, bullets, health bar, gates, time zones,
 * fragments, menus and input validators. Engine, Input and Time keep their state in static fields,
 * so the assembly attribute turns off parallel runs and each test rebuilds the scene in the
 * constructor. Helpers hold keys for a number of frames, look objects up by name or tag, and stand
 * the hero in a gate before pressing W.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the start's scene and plays it a frame of 1/60 s at a time.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Program.BuildScene();
        // xUnit makes a new instance for each test, so every test starts from a fresh build; the
        // single frame runs each Start, so the gates exist before the test looks.
        Step(1);
    }

    static void Step(int frames, params string[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    static Transform Hero => GameObject.Find("Player").transform;
    static GameData Data => GameObject.Find("GameManager").GetComponent<GameBehavior>().data;
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Puts the hero in the gate, lets the trigger see it, then presses W.
    /// </summary>
    static void PressW(string gate)
    {
        Hero.position = GameObject.Find(gate).transform.position;
        // The empty frame lets the engine register the overlap with the gate and releases any held
        // W, so on the next frame W counts as newly pressed.
        Step(1);
        Step(1, "w");
    }

    [Fact]
    public void WalkingMovesTheWayTheHeroFaces()
    {
        // Sixty frames are one second; ending near x = 10 from the start at 0 means about 10 units
        // a second.
        Step(60, "d");
        Assert.InRange(Hero.position.x, 9.9f, 10.1f);
        Assert.True(Hero.right.x > 0.99f);
        Assert.Equal(1, GameObject.Find("Player").GetComponent<Animator>().GetFloat("PlayerSpeed"));

        Step(1);
        Step(30, "a");
        Assert.InRange(Hero.position.x, 4.9f, 5.1f);
        Assert.True(Hero.right.x < -0.99f);

        // Turning straight from a to d, with no frame at rest, turns the hero too.
        Step(30, "d");
        Assert.InRange(Hero.position.x, 9.9f, 10.1f);
        Assert.True(Hero.right.x > 0.99f);

        Step(1);
        Assert.Equal(0, GameObject.Find("Player").GetComponent<Animator>().GetFloat("PlayerSpeed"));
    }

    [Fact]
    public void JumpLiftsTheHeroAndGravityLandsIt()
    {
        Step(1, "space");
        // One frame of space starts the jump; 50 frames later the hero is above 4, and 100 more
        // are enough for the engine's ground clamp to hold it at exactly 0.
        Step(50);
        Assert.True(Hero.position.y > 4);
        Step(100);
        Assert.Equal(0, Hero.position.y);
    }

    [Fact]
    public void ArrowsFireInEightDirections()
    {
        Step(60, "right");
        // A second of holding the right arrow is expected to fire three bullets at 30 units a
        // second along x; bullet copies have no gravity, so the velocity read back is the firing
        // one.
        Assert.Equal(3, Tagged("Bullet").Length);
        Assert.Equal(new Vector2(30, 0), Tagged("Bullet").Last().GetComponent<Rigidbody2D>().velocity);

        Step(30, "right", "up");
        Assert.Equal(new Vector2(30, 30), Tagged("Bullet").Last().GetComponent<Rigidbody2D>().velocity);

        int fired = Tagged("Bullet").Length;
        Step(60);
        Assert.Equal(fired, Tagged("Bullet").Length);

        // Facing left, two arrows pressed together fire left-up from the hero's upper left.
        Step(1, "a");
        Step(2, "left", "up");
        GameObject shot = Tagged("Bullet").Last();
        Assert.Equal(fired + 1, Tagged("Bullet").Length);
        Assert.Equal(new Vector2(-30, 30), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.True(shot.transform.position.x < Hero.position.x - 0.9f);
        Assert.True(shot.transform.position.y > Hero.position.y + 0.9f);
    }

    [Fact]
    public void EnemyContactCostsHealthShownOnTheBar()
    {
        // At x = -3.5 the hero's box is 0.5 from the enemy's, under the limit of 1, so the first
        // frame is a contact: the bar reads 18 of 20, then 17 after ten more frames.
        Hero.position = new Vector3(-3.5f, 0, 0);
        Step(1);
        Slider bar = GameObject.Find("Canvas").GetComponent<HealthBar>().slider;
        Assert.Equal(18, bar.value, 3);
        Assert.Equal(20, bar.maxValue);

        Step(10);
        Assert.Equal(17, bar.value, 3);
        Assert.Equal(17, GameObject.Find("Player").GetComponent<Player>().PlayerHp, 3);
    }

    [Fact]
    public void TeleportsGoRoundTheRingWithASharedCooldown()
    {
        // Teleport2 is read before the trip; the hero should land on its x and y with z at -1, and
        // a second W during the 3 s cooldown leaves it there. After 180 frames, 3 s, the text is
        // empty and Teleport3 leads back to Teleport1.
        Vector3 second = GameObject.Find("Teleport2").transform.position;
        PressW("Teleport1");
        Assert.Equal(new Vector3(second.x, second.y, -1), Hero.position);
        Assert.Equal("Teleportation Cooldown: 3s", Text("TpCooldown"));

        PressW("Teleport2");
        Assert.Equal(second.x, Hero.position.x);

        Step(180);
        Assert.Equal("", Text("TpCooldown"));
        PressW("Teleport3");
        Assert.Equal(GameObject.Find("Teleport1").transform.position.x, Hero.position.x);
    }

    [Fact]
    public void TimeMachinesMoveBetweenZonesAndSpawnFragments()
    {
        Travel("TimeMachine2", 2);
        Assert.Equal("Timezone: 2", Text("Timezone"));
        Travel("TimeMachine2", 3);
        GameObject fragment = Tagged("Fragment").Single();
        Assert.Equal(new Color(1, 0, 0, 1), fragment.GetComponent<SpriteRenderer>().color);
        // A forward trip rolls a spot too; no Y band holds 0.
        Assert.NotEqual(0, fragment.transform.position.y);
        Travel("TimeMachine1", 2);
        Assert.Empty(Tagged("Fragment"));
        Travel("TimeMachine1", 1);
        Travel("TimeMachine1", 2);

        // Zone and fragment count are set by hand to reach other states: from zone 5 TimeMachine2
        // should go to 4, and with seven fragments a trip to 3 should leave a blue fragment.
        Data.CurrentTimezone = 5;
        Travel("TimeMachine2", 4);
        Data.FragmentsCollected = 7;
        Travel("TimeMachine1", 3);
        Assert.Equal(new Color(0, 0, 1, 1), Tagged("Fragment").Single().GetComponent<SpriteRenderer>().color);
        Assert.Equal("Timezone: 3", Text("Timezone"));
    }

    /// <summary>
    /// After each trip the gates stand anew, each once, on the ground spots.
    /// </summary>
    static void Travel(string machine, int zone)
    {
        PressW(machine);
        Assert.Equal(zone, Data.CurrentTimezone);
        GameObject[] gates = Tagged("Teleport").Concat(Tagged("TimeMachine")).ToArray();
        // Each of the five names appears exactly once after every trip, on five different of the
        // six ground spots, so the old gates are gone and new ones stand.
        Assert.Equal(new[] { "Teleport1", "Teleport2", "Teleport3", "TimeMachine1", "TimeMachine2" }, gates.Select(g => g.name).OrderBy(n => n));
        Assert.Equal(5, gates.Select(g => g.transform.position.x).Distinct().Count());
        Assert.All(gates, g => Assert.Contains(new[] { -16f, -12, -8, 8, 12, 16 }, x => x == g.transform.position.x));
    }

    [Fact]
    public void SettingsMenuListsAndSetsResolutionVolumeAndFullscreen()
    {
        SettingsMenu menu = GameObject.Find("SettingsMenu").GetComponent<SettingsMenu>();
        // Screen lists four modes with 1920 x 1080 twice, at 60 and 144 Hz, yet the menu shows
        // three; the caption matches the 1920 x 1080 that Engine.Reset sets.
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "2560 x 1440" }, menu.resolutionDropdown.options);
        Assert.Equal("1920 x 1080", menu.resolutionDropdown.caption);

        // Index 2 counts in the three-entry list, giving 2560 x 1440; in Screen.resolutions index
        // 2 is the 144 Hz 1920 x 1080.
        menu.SetResolution(2);
        menu.SetVolume(-20);
        menu.SetFullscreen(false);
        Assert.Equal(2560, Screen.currentResolution.width);
        Assert.Equal(1440, Screen.currentResolution.height);
        Assert.False(Screen.fullScreen);
        Assert.True(menu.audioMixer.GetFloat("Volume", out float volume));
        Assert.Equal(-20, volume);
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrTheError()
    {
        DropdownSample sample = GameObject.Find("DropdownSample").GetComponent<DropdownSample>();
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", Text("SampleText"));

        GameObject.Find("DropdownWithoutPlaceholder").GetComponent<TMP_Dropdown>().value = 1;
        GameObject.Find("DropdownWithPlaceholder").GetComponent<TMP_Dropdown>().value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", Text("SampleText"));
    }

    static string Type(TMP_InputValidator validator, string typed, out int pos)
    {
        string text = "";
        pos = 0;
        foreach (char ch in typed)
        {
            validator.Validate(ref text, ref pos, ch);
        }
        return text;
    }

    [Fact]
    public void DigitValidatorKeepsOnlyDigits()
    {
        TMP_InputValidator validator = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        Assert.Equal("123", Type(validator, "12a3", out int pos));
        Assert.Equal(3, pos);
        string text = "12";
        Assert.Equal(0, validator.Validate(ref text, ref pos, 'a'));
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigits()
    {
        TMP_InputValidator validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        string text = Type(validator, "5551234567", out int pos);
        Assert.Equal("(555) 123-4567", text);
        // Ten digits become fourteen characters with brackets, space and dash, and the caret ends
        // after the last one.
        Assert.Equal(14, pos);

        Assert.Equal(0, validator.Validate(ref text, ref pos, 'x'));
        validator.Validate(ref text, ref pos, '8');
        Assert.Equal("(555) 123-4567", text);
    }
}
