using System;
using System.Globalization;
using Assets.Scripts;
using Host;
using UnityEngine;

// The start: boots the game on the stand-in engine, then reads commands from standard input, one a line.
var editor = false;
var platform = RuntimePlatform.Android;
int width = 1080, height = 1920;
var data = "data";
var language = "en-US";
// Options are read in order, so a later one overrides an earlier one. Unknown arguments are
// ignored.
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--editor": editor = true; platform = RuntimePlatform.LinuxEditor; break;
        // Because options are read in order, "--editor --platform Android" keeps editor mode but
        // reports Android.
        case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
        case "--size":
            // The value is WIDTHxHEIGHT; for example, "720x1280" gives width 720 and height 1280.
            var size = args[++i].Split('x');
            width = int.Parse(size[0]);
            height = int.Parse(size[1]);
            break;
        case "--data": data = args[++i]; break;
        case "--language": language = args[++i]; break;
        case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
    }
}

GameHost.Boot(editor, platform, width, height, data, language);
// Runs a tenth of a second of frames before the first command is read.
GameHost.Wait(0.1f);
string line;
while ((line = Console.ReadLine()) != null && !Application.QuitRequested)
{
    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // Uses the invariant culture, so "0.5" parses whatever the host's locale is.
    float F(int n) => float.Parse(words[n], CultureInfo.InvariantCulture);
    try
    {
        switch (words[0])
        {
            case "wait": GameHost.Wait(F(1)); break;
            case "tap": GameHost.Tap(F(1), F(2)); break;
            // Holds the tap for the given seconds as frames: 0.5 seconds gives Ceiling(0.5 /
            // FrameTime), which is 30 frames.
            case "hold": GameHost.Tap(F(1), F(2), (int)Math.Ceiling(F(3) / GameHost.FrameTime)); break;
            // Keys are joined by "+"; for example, "key LeftControl+C" holds both keys for one
            // frame.
            case "key": GameHost.Key(Array.ConvertAll(words[1].Split('+'), Enum.Parse<KeyCode>)); break;
            case "do": GameHost.Do(Enum.Parse<GameButton.ButtonActions>(words[1]), words[2]); break;
            case "focus": GameHost.Focus(words[1] switch { "on" => true, "off" => false, _ => throw new ArgumentException("focus takes on or off") }); break;
            case "screen": foreach (var shown in GameHost.ScreenContents()) Console.WriteLine(shown); break;
            case "quit": return 0;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        // An unknown enum name, a number that won't parse or a missing word ends up here.
        Console.WriteLine("Bad command: " + line + " (" + e.Message + ")");
    }
    catch (Exception e)
    {
        // As in the player, a script's exception is logged and the game goes on.
        Debug.LogException(e);
    }
}
return 0;
