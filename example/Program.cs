/*
 * Plays one whole session against a SpaScene and prints one line per step: a first frame, the main
 * menu's play, each treatment step in turn, then the settings, sound, replay, home and more-apps
 * buttons. Report keeps the last State snapshot in before, so each line lists only entries changed
 * since the line above, plus those it is told to list every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using static SpaScene;

// Plays the spa treatment as a player would, through SendMessage and Engine.RunFrame only, and
// prints after each step what it changed, read from the scene's objects.
SpaScene scene = new SpaScene();
GameManager gameManager = scene.gameManager;
int moreAppsShown = 0;
// Counts each didDisplayMoreApps event, so the printed count shows whether a ShowMoreApps message
// ended in a display.
Chartboost.didDisplayMoreApps += location => moreAppsShown++;
Dictionary<string, string> before = scene.State();

// RunFor(Step) runs exactly one frame, since after it 1 * Step no longer falls below Step.
Report("start", () => RunFor(Step));
Console.WriteLine($"catalogues: {gameManager.characterDictionary.Count} characters, "
    + $"{gameManager.waxStripsDictionary.Count} wax strips, {gameManager.bedSheetDictionary.Count} bed sheets, "
    + $"{gameManager.tatooDictionary.Count} tattoos");
Report("main menu's play", () => Send(scene.navigation.gameObject, "PushMenuToState",
    GameNavigationController.GameState.SpaTreatment));
foreach (var step in scene.Treatment())
{
    Report(step.name, step.play);
}
Report("settings", () => Send(scene.settings.gameObject, "OnSettingsClicked") + RunFor(1f), "sound played");
Report("settings", () => Send(scene.settings.gameObject, "OnSettingsClicked") + RunFor(1f), "sound played");
Report("sound", () => Send(scene.settings.gameObject, "SoundOnBtnCallBack"));
Report("sound", () => Send(scene.settings.gameObject, "SoundOnBtnCallBack"));
Report("replay", () => Send(scene.settings.gameObject, "OnReplayButtonClicked"), "level");
Report("home", () => Send(scene.settings.gameObject, "OnHomeButtonClicked"), "sound played");
Report("more apps", () => Send(gameManager.gameObject, "ShowMoreApps"));
Console.WriteLine($"more apps shown: {moreAppsShown}");
Report("more apps", () => Send(gameManager.gameObject, "ShowMoreApps"));
Console.WriteLine($"more apps shown: {moreAppsShown}; ads free: {gameManager.AdsFree}");

// A click takes no frame.
int Send(GameObject target, string method, object value = null)
{
    // Returning 0 lets a click stand as a step's frame count and be added to a RunFor count, as on
    // the settings lines.
    target.SendMessage(method, value);
    return 0;
}

// Prints the frames the step took, what it changed and the named items.
void Report(string name, Func<int> step, params string[] always)
{
    int taken = step();
    Dictionary<string, string> now = scene.State();
    // before[item.Key] needs every current key in before; a key first appearing after the opening
    // snapshot would throw KeyNotFoundException.
    IEnumerable<string> changed = now.Where(item => before[item.Key] != item.Value || always.Contains(item.Key))
        .Select(item => $"{item.Key} {item.Value}");
    Console.WriteLine($"{name}: " + string.Join("; ", changed.Prepend($"{taken} frames")));
    before = now;
}
