/*
 * The host: does Unity's part and no more. It loads the main scene, runs its frames, and reads
 * typed commands that stand in for the touch screen and the native side (see README).
 */
using System;
using System.Globalization;
using System.Linq;
using Main.Game;
using UnityEngine;

// Loads the main scene and runs two frames before the command list is printed and input is read.
MainScene.Load();
EngineLoop.Frame();
EngineLoop.Frame();
Console.WriteLine("commands: show | tap NAME[#n] | drag x,y x,y ... | wait S | pause | resume | send OBJECT METHOD TEXT | quit");

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits off only the first word: "send Board Ping a b" gives the command "send" and the
    // argument "Board Ping a b". A blank line gives no words and is skipped.
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var argument = words.Length > 1 ? words[1] : "";
    try
    {
        switch (words[0])
        {
            case "show":
                Console.Write(EngineLoop.Show());
                // Show, wait and unknown commands use continue, so they skip the frame run after
                // the switch. The other commands each advance one frame.
                continue;
            case "tap":
                EngineLoop.Tap(argument);
                break;
            case "drag":
                EngineLoop.Drag(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(point =>
                {
                    // Each point is "x,y" parsed with the invariant culture, so "1.5,2" gives
                    // (1.5, 2). A malformed point throws, and the catch below reports it.
                    var xy = point.Split(',');
                    return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                }).ToArray());
                break;
            case "wait":
                EngineLoop.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                continue;
            case "pause":
            case "resume":
                EngineLoop.Pause(words[0] == "pause");
                break;
            case "send":
                // Splits into at most three parts: object, method, and the rest as text, which may
                // hold spaces. A missing method throws IndexOutOfRangeException.
                var parts = argument.Split(' ', 3);
                EngineLoop.SendMessage(parts[0], parts[1], parts.Length > 2 ? parts[2] : "");
                break;
            case "quit":
                EngineLoop.Quit();
                // Returns after quitting. The Quit call after the loop covers input that ends
                // without a quit command.
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                continue;
        }
        EngineLoop.Frame();
    }
    catch (Exception e)
    {
        // Any exception from a command is printed, and the loop goes on reading.
        Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
    }
}
EngineLoop.Quit();
