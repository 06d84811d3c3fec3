// The start: builds the scene "Chapter 1" and plays it from typed commands, one a line, until the
// input ends. What the scripts and the engine stand-in log is printed as it happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Any first argument other than advance, or none at all, builds the basic player.
Chapter1.Advance = args.FirstOrDefault() == "advance";
Engine.Scenes["Chapter 1"] = Chapter1.Build;
Engine.Load("Chapter 1");

string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so extra spaces do no harm; a blank line leaves no words and
    // falls to the default case.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Numbers are parsed with the invariant culture, so 0.5 reads the same everywhere; text that
    // is not a number throws FormatException, which is reported below as an unknown command.
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        // The verb and the word count must both match, so move with only one number is unknown.
        switch (words.FirstOrDefault(), words.Length)
        {
            case ("move", 3):
                // Out-of-range values are clamped: move 3 -2 holds the axes at 1 and -1.
                Input.SetAxis("Horizontal", Math.Clamp(Number(1), -1, 1));
                Input.SetAxis("Vertical", Math.Clamp(Number(2), -1, 1));
                break;
            case ("aim", 3): Input.mousePosition = new Vector3(Number(1), Number(2), 0); break;
            // A press counts as down only in the next frame, so it takes effect at the next wait.
            case ("fire", 1): Input.Press("Fire1"); break;
            case ("key", 2): Input.Press(words[1]); break;
            case ("click", 1): Find("Restart").GetComponent<LoadSceneButton>().LoadScene(); break;
            case ("wait", 2):
                // Each frame is 0.02 s: wait 1.5 runs 75 frames, then prints the state.
                for (int i = 0; i < Math.Round(Number(1) * 50); i++) Engine.Frame(0.02f);
                Status();
                break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }
    catch (FormatException)
    {
        Console.WriteLine("Unknown command: " + line);
    }
}

static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

static void Status()
{
    var player = Find("Player").transform;
    // This is the player's local x axis turned by its rotation, printed as its angle from world x;
    // a quarter turn about z gives (0, 1), printed as 90.
    var facing = player.rotation * Vector3.right;
    var status = FormattableString.Invariant(
        $"t={Engine.Clock:F2} player={player.position} facing={Mathf.Atan2(facing.y, facing.x) * Mathf.Rad2Deg:F0}")
        + $" health={Find("Health Slider").GetComponent<Slider>().value}"
        + $" reload={(Find("Reload Text").activeSelf ? "shown" : "hidden")}"
        + $" bullets={Engine.Objects.Count(o => o.activeSelf && o.CompareTag("Bullet"))}"
        + " enemies=" + string.Join(" ", Engine.Objects.Where(o => o.name == "Enemy")
            .Select(o => $"{o.transform.position} {o.GetComponent<SpriteRenderer>().sprite.name}"))
        + " falling=" + string.Join(" ", Engine.Objects.Where(o => o.name == "Falling Object").Select(o => o.transform.position))
        + $" camera={Find("Main Camera").transform.position}";
    if (Chapter1.Advance)
        status += $" mana={Find("Mana Slider").GetComponent<Slider>().value}"
            + $" hint={(Find("Hint Panel").activeSelf ? "shown" : "hidden")}"
            + $" icon={(Find("Spell Icon").activeSelf ? Find("Spell Icon").GetComponent<Image>().sprite.name : "none")}";
    Console.WriteLine(status);
}
