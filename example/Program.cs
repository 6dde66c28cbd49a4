// The start: builds the scene, runs frames in real time and passes typed lines on
// (wait SECONDS; Object Method [args]; Object field value; show). Usage: CONFIG_URL [APP_ID]
using System.Diagnostics;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Scene.Build(args[0], args.Length > 1 ? args[1] : "com.example.songgame");

var clock = Stopwatch.StartNew();
// Clock reading at the latest frame, shared by Step and the wait command.
var last = 0f;
// Console.ReadLine runs on a worker task, so frames keep stepping while nothing is typed, and a
// null line (end of input) ends the loop. A command's error is printed after unwrapping the
// TargetInvocationException that reflection adds, and the next read starts either way.
for (var line = Task.Run(Console.ReadLine); !line.IsCompleted || line.Result != null;)
    if (!line.IsCompleted) Step();
    else try { Run(line.Result.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
        catch (Exception e) { Console.WriteLine((e.InnerException ?? e).Message); }
        finally { line = Task.Run(Console.ReadLine); }

void Step()
{
    // Frames come about every 20 ms, and each is given the real time since the previous one, so
    // sleep jitter does not make the game clock drift.
    Thread.Sleep(20);
    var now = (float)clock.Elapsed.TotalSeconds;
    Engine.Frame(now - last);
    last = now;
}

object Convert(string text, Type type) => System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

void Run(string[] words)
{
    // The list patterns need exact word counts, so "show now" or a bare "wait" go to the object
    // lookup instead. For "wait 1.5", end is last + 1.5 and frames step until last reaches it,
    // about 75 frames.
    if (words is ["show"]) Show();
    else if (words is ["wait", var seconds])
        for (var end = last + (float)Convert(seconds, typeof(float)); last < end;) Step();
    else if (words.Length > 0) Call(Engine.Objects.Find(o => o.name == words[0]) ?? throw new Exception($"No object {words[0]}"), words);
}

// Tries the GameObject itself, then each component in order; the first target with a matching
// field or method handles the command.
void Call(GameObject obj, string[] words)
{
    // Null when only an object name is typed; nothing then matches, so the exception below reports
    // it.
    var name = words.ElementAtOrDefault(1);
    foreach (var target in obj.GetComponents<object>().Prepend(obj))
    {
        // Matches on name and argument count only; among overloads with the same count, the first
        // one GetMethods returns is used.
        var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == words.Length - 2);
        // With exactly one value, a public field wins over any method on the same target. A
        // disabled Button on the object blocks every method call.
        if (words.Length == 3 && target.GetType().GetField(name) is { } field)
            field.SetValue(target, Convert(words[2], field.FieldType));
        else if (method == null) continue;
        else if (obj.GetComponent<Button>() is { enabled: false }) Console.WriteLine($"{obj.name} is disabled: no click");
        else if (method.Invoke(target, method.GetParameters().Select((p, i) => Convert(words[i + 2], p.ParameterType)).ToArray()) is { } result)
            Console.WriteLine(result);
        return;
    }
    throw new Exception($"{obj.name} has no method or field {name}");
}

void Show()
{
    foreach (var obj in Engine.Objects) Console.WriteLine($"{obj.name}: active {obj.activeSelf}, at {obj.transform.localPosition}");
    var song = AudioController.Instance.GetComponent<AudioSource>();
    // PlayerPrefs keeps its values in a Dictionary, which rejects a null key, so an empty string
    // is used instead.
    var name = GameController.SONG_NAME ?? "";
    Console.WriteLine($"timeScale {Time.timeScale}, song playing {song.isPlaying} at {song.time:F1} s, SONG_NAME {name} unlocked {PlayerPrefs.GetInt(name) == 1}");
}

public static class Scene
{
    public static void Build(string configUrl, string appId)
    {
        Application.identifier = appId;
        Application.productName = "Song Game";
        // Engine.Create runs this callback before Awake, so the url is already set when SuperAds
        // wakes.
        Engine.Create<SuperAds>("SuperAds", ads => ads.url = configUrl);
        Engine.Create<SuperAdsTimer>("SuperAdsTimer");
        // The AudioSource wakes and starts playing first; AudioController then joins the already
        // active object and wakes at once.
        Engine.Create<AudioSource>("AudioController").gameObject.AddComponent<AudioController>();
        Engine.Create<GameController>("GameController");
        Engine.Create<GameView>("GameView");
        Engine.Create<Home>("Home");
        Engine.Create<PauseScreen>("PauseScreen").gameObject.SetActive(false);
        Engine.Create<Unlock>("Unlock");
        Engine.Create<Button>("RewardButton").gameObject.AddComponent<buttonReward>();
        Engine.Create<ExitPopup>("ExitPopup");
        Engine.Create<AnimatedUI>("AnimatedUI", SlideIn);
    }

    // Slides in from the left, past the target and back.
    public static void SlideIn(AnimatedUI ui)
    {
        (ui.transform.localPosition, ui.startPos, ui.delay, ui.effectTime) = (new Vector3(0, 200, 0), new Vector3(-600, 200, 0), 0.5f, 1);
        // The middle key's 1.2 is above the final 1, which gives the overshoot. AnimationCurve
        // here is linear between keys, so it gives 0.6 at 0.35 and 1.1 at 0.85.
        ui.startCur = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.2f), new Keyframe(1, 1));
    }
}
