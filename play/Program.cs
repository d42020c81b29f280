// The start program: does the engine's part for the game. It lays the scene out, runs the frames
// and turns the commands on standard input, one a line, into taps, drags, waits and button
// presses; after each it prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Drives the game from text: builds the scene, maps press names to GameEventsManager handlers,
// runs a first frame and prints the screen, then reads standard input until it ends. Each
// recognised command feeds input, time or a handler through Scene and Engine, and a printout
// follows it. A malformed or unknown command prints the usage line only. Engine.Quit then writes
// the saved preferences to their file.
var scene = new Scene();
GameEventsManager events = scene.events;
// Press names for the press command; the reward entry is a lambda, so AdController.instance is
// read when pressed, not while this table is built.
var buttons = new Dictionary<string, Action>
{
    ["shop"] = events.ShopMenuActivate,
    ["shop-back"] = events.ShopMenuDeactivate,
    ["settings"] = events.SettingsMenuActivate,
    ["settings-back"] = events.SettingsMenuDeactivate,
    ["rate"] = events.RateGame,
    ["share"] = events.ShareGame,
    ["facebook"] = events.OpenFacebookFanPage,
    ["twitter"] = events.OpenTwitterFanPage,
    ["retry"] = events.RetryGame,
    ["reward"] = () => AdController.instance.ShowRewardedAd(),
};
string usage = "commands: tap [x y] | drag dy | wait seconds | press " + string.Join("|", buttons.Keys) + " | volume v | pause";
Engine.Frame();
Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words; a blank line gives no words at all, so the switch sees
    // null and the loop skips it without printing.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Invariant culture, so 0.5 parses the same in any locale; a missing word or bad text throws,
    // and the catch below turns that into the usage line.
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                continue;
            case "tap":
                // Exactly two coordinates tap there; any other count, such as tap 5, taps the
                // screen centre.
                Scene.Tap(words.Length == 3 ? new Vector3(Number(1), Number(2), 0) : Scene.Centre);
                // One more frame, so that the texts show what the release did.
                Engine.Frame();
                break;
            case "drag":
                Scene.Drag(Number(1));
                break;
            case "wait":
                Scene.Wait(Number(1));
                break;
            case "press" when words.Length == 2 && buttons.ContainsKey(words[1]):
                Engine.Call(buttons[words[1]]);
                Engine.Frame();
                break;
            case "volume":
                scene.volume.value = Number(1);
                Engine.Frame();
                break;
            case "pause":
                Engine.Pause();
                break;
            default:
                Console.WriteLine(usage);
                continue;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine(usage);
        continue;
    }
    Show();
}
Engine.Quit();

// Prints the view that ActiveMenu selects; a value outside 0 to 4 prints nothing.
void Show()
{
    switch (events.ActiveMenu)
    {
        case 0:
            Console.WriteLine($"[menu] {events.menu_gamesPlayedPoints.text} | {events.menu_HighScorePoints.text} | COINS: {events.menu_specialScorePoints.text}");
            break;
        case 1:
            Console.WriteLine($"[round] SCORE: {events.gameplay_Score.text}");
            break;
        case 2:
            Console.WriteLine($"[retry] SCORE: {events.retry_ScorePoints.text} | BEST: {events.retry_HighScorePoints.text}");
            break;
        case 3:
            Console.WriteLine($"[shop] COINS: {events.menu_specialScorePoints.text} | ball in use: {scene.scores.CurrentUsingBallID}");
            foreach (ShopItem item in scene.shop.GetComponentsInChildren<ShopItem>())
            {
                Vector3 onScreen = scene.shopCamera.WorldToScreenPoint(item.transform.position);
                string offer = item.AlreadyBought ? "owned" : "price " + item.priceTextMesh.text;
                // The coordinates are the shop camera's screen point rounded to whole pixels, so
                // they can be given back to tap x y to reach that ball.
                Console.WriteLine($"  ball {item.itemId}: {offer}, at {onScreen.x:0} {onScreen.y:0}");
            }
            break;
        case 4:
            Console.WriteLine($"[settings] VOLUME: {scene.volume.value}");
            break;
    }
}
