// The start: the host's part that Unity would do. Builds the scene, runs its first frame, then reads
// one command a line from standard input until its end (see README). Each command but wait and look
// runs one frame after it, as Unity handles input within a frame.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A frame is a sixtieth of a second; wait turns seconds into frames, so wait 0.5 runs
// Math.Round(30) = 30 frames and wait 0.001 runs none.
const float frame = 1 / 60f;
Scene.Build();
// This first frame calls Start on the scripts, so the first command meets a scene that is already
// set up.
Engine.Frame(frame);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    Console.WriteLine("> " + line);
    // A missing word, a failed parse or an unknown name throws; its message is printed and reading
    // goes on with the next line.
    try
    {
        switch (words[0])
        {
            case "wait":
                for (int i = 0; i < Math.Round(Number(words[1]) / frame); i++)
                {
                    Engine.Frame(frame);
                }
                break;
            case "key":
                // The key name is case-sensitive; the input lasts one frame, because Engine.Frame
                // clears it at its end.
                Engine.SetInput(Enum.Parse<KeyCode>(words[1]), null);
                Engine.Frame(frame);
                break;
            case "drag":
                Engine.SetInput(null, Number(words[1]));
                Engine.Frame(frame);
                break;
            case "call":
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
                Engine.Frame(frame);
                break;
            case "toggle":
                // The value is flipped here, then sent to the handler named in
                // Scene.ToggleHandlers; a toggle not in that table throws.
                Toggle toggle = Find(words[1]).GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                Find("GameManager").SendMessage(Scene.ToggleHandlers[words[1]], toggle.isOn);
                Engine.Frame(frame);
                break;
            case "touch":
                Engine.Touch(Find("Player"), Engine.Objects.First(g => g.GetInstanceID() == int.Parse(words[1])));
                Engine.Frame(frame);
                break;
            case "look":
                Console.WriteLine("timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
                // With no second word every active object is listed; otherwise only those whose
                // name contains it, case included.
                foreach (GameObject g in Engine.Objects.Where(g => words.Length < 2 || g.name.Contains(words[1])))
                {
                    MeshRenderer r = g.GetComponent<MeshRenderer>();
                    string text = g.GetComponent<TMP_Text>()?.text;
                    Console.WriteLine($"{g.GetInstanceID()} {g.name} {g.transform.position}"
                        + (r ? $" {r.sharedMaterial.name} {r.sharedMaterial.color}{(r.enabled ? "" : " hidden")}" : "")
                        + (text == null ? "" : $" \"{text.Replace("\n", " / ")}\""));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// Searches only active objects; the first match wins, and no match throws.
static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);

// int is tried first, so "2" arrives as an int and "2.5" as a float; a word that is neither a
// number nor a bool must name a material in Scene.Materials.
static object Argument(string word) =>
    int.TryParse(word, out int i) ? i
    : float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f
    : bool.TryParse(word, out bool b) ? (object)b
    : Scene.Materials[word];
