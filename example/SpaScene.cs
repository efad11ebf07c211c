/*
 * Builds the spa scene's objects in code, wires them into the game's scripts, and drives them as a
 * player and the physics would. Every object passes through Make, which records it in made, and
 * State turns exactly those objects into a flat map of strings that can be compared between steps.
 * Treatment lists the steps in order; each is built from Tap, Press, Touch, Rub and RunFor, which
 * reach the scripts only through SendMessage and move time on only through Engine.RunFrame at the
 * fixed Step. PlayUntil keeps its place in played across calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// The engine's part of the game: builds the spa scene's objects with the references the scene
/// sets, and hands the scripts a player's presses and the physics' trigger events.
/// </summary>
public class SpaScene
{
    /// <summary>One frame, with one physics step.</summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Caps Rub at 5000 frames, 100 seconds at Step, so a tool that is never put away still lets
    /// its step end.
    /// </summary>
    const int MaxSteps = 5000;
    /// <summary>
    /// Index in Treatment of the next step PlayUntil runs; it only grows, so each step runs at most
    /// once through PlayUntil.
    /// </summary>
    int played;
    /// <summary>
    /// Every object Make creates, in creation order; State reports these and no others, so objects
    /// the scripts create themselves never appear in it.
    /// </summary>
    readonly List<GameObject> made = new List<GameObject>();

    public GameManager gameManager;
    public SoundManager soundManager;
    public EmitShineParticles shine;
    public GameNavigationController navigation;
    public UIProgressBar progressBar;
    public UIProgressBar timeBar;
    public GameObject soapLayer, dirt, waterDrops, mudMask, shiningMask, shiningDropLayer, shiningTubeSpot,
        massageBarInc;
    public GameObject[] pimples, hairs, stonePlaces;
    public GameObject soapButton, showerButton, towelButton, waxStripButton, pimplePoperButton, shiningButton,
        mudMaskButton, shower2Button, towel2Button, massageButton;
    public GameObject waxStripsOnScreen, shiningTube, pressureStones;
    public Soap soap;
    public Shower shower;
    public Towel towel;
    public waxStrip[] waxStrips;
    public pimplePoper pimplePoper;
    public ShiningDrop shiningDrop;
    public ShiningBrush shiningBrush;
    public MudMaskBrush mudMaskBrush;
    public MassageHand2 massageHand;
    public PressureStones[] stones;
    public settings settings;

    public SpaScene()
    {
        GameObject manager = Make("GameManager", "GameManager");
        gameManager = manager.AddComponent<GameManager>();
        gameManager.player = Make("Player").AddComponent<Player>();
        soundManager = Make("SoundManager").AddComponent<SoundManager>();
        soundManager.inGameLoopSource = soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.effectsSource = soundManager.gameObject.AddComponent<AudioSource>();
        // Each public AudioClip field of SoundManager gets a one-sample clip named after the
        // field, so the sound entries of State read as field names such as soapSound.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(soundManager, AudioClip.Create(field.Name, 1, 1, 44100, false));
        }
        shine = Make("EmitShineParticles").AddComponent<EmitShineParticles>();
        shine.shineParticles = shine.gameObject.AddComponent<ParticleEmitter>();
        navigation = Make("GameNavigationController").AddComponent<GameNavigationController>();
        progressBar = Make("bar").AddComponent<UIProgressBar>();
        timeBar = Make("timeBar").AddComponent<UIProgressBar>();

        // The face's layers, at the alphas the treatment starts from.
        soapLayer = Layer("soapLayer", "soap", 0f);
        dirt = Layer("dirt", "Untagged", 1f);
        waterDrops = Layer("waterDrops", "waterDrops", 0f);
        mudMask = Layer("mudMask", "mudmask", 0f);
        shiningMask = Layer("shiningMask", "shiningmask", 0f);
        shiningDropLayer = Layer("shiningDrop", "shiningdrop", 0f);
        shiningTubeSpot = Layer("shiningTubeSpot", "shiningtube", 1f, 0.3f);
        massageBarInc = Layer("massageBarInc", "massagBarInc", 1f);
        pimples = Enumerable.Range(1, 5).Select(i => Layer("pimple" + i, "pimple", 1f)).ToArray();
        // Hairs and stone places sit 0.1 apart along x, from 0.1 to 0.6 or 0.5, each with its own
        // numbered tag, while all five pimples share the tag pimple at x 0.
        hairs = Enumerable.Range(1, 6).Select(i => Layer("hair" + i, "hair" + i, 1f, i * 0.1f)).ToArray();
        stonePlaces = Enumerable.Range(1, 5).Select(i => Layer("stonePlace" + i, "stonePlace" + i, 1f, i * 0.1f))
            .ToArray();

        // The step buttons: only the first step's is on.
        soapButton = Button("soapButton", true);
        showerButton = Button("showerButton", false);
        towelButton = Button("towelButton", false);
        waxStripButton = Button("waxStripButton", false);
        pimplePoperButton = Button("pimplePoperButton", false);
        shiningButton = Button("shiningButton", false);
        mudMaskButton = Button("mudMaskButton", false);
        shower2Button = Button("shower2Button", false);
        towel2Button = Button("towel2Button", false);
        // next3Buttons is built like a button but also hidden; massageButton below is on yet
        // parented under it, so it is not active in the hierarchy and Tap refuses it until
        // next3Buttons is shown.
        GameObject next3Buttons = Button("next3Buttons", false);
        next3Buttons.SetActive(false);
        massageButton = Button("massageButton", true);
        massageButton.transform.parent = next3Buttons.transform;

        soap = Tool<Soap>("soap");
        soap.soapButton = soapButton;
        soap.showerButton = showerButton;
        soap.soapParticles = soap.gameObject.AddComponent<ParticleEmitter>();
        soap.soapGesture = Make("soapGesture");
        soap.progressBar = progressBar;

        shower = Tool<Shower>("shower");
        shower.transform.position = new Vector3(0.6f, -0.3f, 0f);
        shower.dirt = dirt;
        shower.towelButton = towelButton;
        shower.showerButton = showerButton;
        shower.towel2Button = towel2Button;
        shower.shower2Button = shower2Button;
        shower.waterDrops = waterDrops;
        shower.showerParticles = shower.gameObject.AddComponent<ParticleEmitter>();
        shower.showerGesture = Make("showerGesture");
        shower.progressBar = progressBar;
        shower.waterImg = Make("waterImg", active: false);

        towel = Tool<Towel>("towel");
        towel.next1 = Make("next1", active: false);
        towel.towelButton = towelButton;
        towel.waxStripButton = waxStripButton;
        towel.towel2Button = towel2Button;
        towel.next3Buttons = next3Buttons;
        towel.towelGesture = Make("towelGesture");
        towel.progressBar = progressBar;

        // The strips' group starts hidden while the strips in it are active themselves, since Tool
        // activates any tool given a parent, so showing the group shows all six at once.
        waxStripsOnScreen = Make("waxStripsOnScreen", active: false);
        gameManager.waxStripsOnScreen = waxStripsOnScreen;
        GameObject waxGesture = Make("waxGesture");
        waxStrips = Enumerable.Range(1, 6).Select(i => Tool<waxStrip>("waxStrip" + i, waxStripsOnScreen)).ToArray();
        foreach (waxStrip strip in waxStrips)
        {
            strip.gameObject.AddComponent<UIDragObject>();
            strip.gameObject.AddComponent<Rigidbody>().useGravity = false;
            strip.gameObject.AddComponent<UI2DSpriteAnimation>();
            strip.waxStripButton = waxStripButton;
            strip.pimplpePoperButton = pimplePoperButton;
            strip.progressBar = progressBar;
            strip.waxGesture = waxGesture;
        }
        // GameManager's waxStrips holds the UI2DSprite components added here, one per strip in the
        // same order, not the waxStrip scripts.
        gameManager.waxStrips = waxStrips.Select(s => s.gameObject.AddComponent<UI2DSprite>()).ToArray();

        pimplePoper = Tool<pimplePoper>("pimplePoper");
        pimplePoper.pimplepoper = pimplePoper.gameObject;
        pimplePoper.shiningButton = shiningButton;
        pimplePoper.pimplePopperButton = pimplePoperButton;
        pimplePoper.pimplePoperGesture = Make("pimplePoperGesture");
        pimplePoper.progressBar = progressBar;

        // The tube is dragged onto its spot; the drop tip at its end touches the face.
        shiningTube = Make("shiningTube", active: false);
        shiningTube.AddComponent<BoxCollider>();
        shiningTube.AddComponent<UIDragObject>();
        // The drop tip is a child of the hidden tube, so a Tap that shows the tube also shows the
        // tip the shining tube step rubs.
        shiningDrop = Tool<ShiningDrop>("shiningDropTip", shiningTube);
        shiningDrop.shiningTube = shiningTube;
        shiningDrop.shiningDropMovement = shiningTubeSpot;
        shiningDrop.shiningTubeGesture = Make("shiningTubeGesture");
        shiningDrop.shiningButton = shiningButton;

        shiningBrush = Tool<ShiningBrush>("shiningBrush");
        shiningDrop.shiningBrush = shiningBrush.gameObject;
        shiningBrush.shiningDrop = shiningDropLayer;
        shiningBrush.tainingMark = Make("stainingMark");
        shiningBrush.nextButton2 = Make("nextButton2", active: false);
        shiningBrush.mudMaskButton = mudMaskButton;
        shiningBrush.shiningBrushGesture = Make("shiningBrushGesture");
        shiningBrush.progressBar = progressBar;

        mudMaskBrush = Tool<MudMaskBrush>("mudMaskBrush");
        mudMaskBrush.mudMaskButton = mudMaskButton;
        // The brush's shower1Button is the shower2Button object, the button of the step after the
        // mud mask in Treatment.
        mudMaskBrush.shower1Button = shower2Button;
        mudMaskBrush.mudMaskGesture = Make("mudMaskGesture");
        mudMaskBrush.progressBar = progressBar;

        pressureStones = Make("pressureStones", active: false);
        massageHand = Tool<MassageHand2>("massageHand");
        massageHand.gesture = Make("massageGesture");
        massageHand.timeBar = timeBar.gameObject;
        massageHand.massageHand2 = massageHand.gameObject;
        massageHand.pressureStones = pressureStones;

        GameObject stoneGesture = Make("stoneGesture");
        GameObject tattooGrid = Make("tattooGrid", active: false);
        GameObject[] redCircles = Enumerable.Range(1, 5).Select(i => Make("redCircle" + i, active: false)).ToArray();
        // Each stone sits in its own holder under the hidden pressureStones group, tagged stone1
        // to stone5; the holder, not the stone, carries the UIDragObject.
        stones = Enumerable.Range(1, 5).Select(i => Tool<PressureStones>("stone" + i,
            Make("stoneHolder" + i, parent: pressureStones), "stone" + i)).ToArray();
        foreach (PressureStones stone in stones)
        {
            stone.transform.parent.gameObject.AddComponent<UIDragObject>();
            // Turns the OnPress that Drag sends to a stone into onStonePressed or onStoneReleased
            // on the same object.
            stone.gameObject.AddComponent<StonePressTrigger>();
            stone.gesture = stoneGesture;
            stone.timeBar = timeBar.gameObject;
            stone.pressureStones = pressureStones;
            stone.tattoGrid = tattooGrid;
            stone.redCircles = redCircles;
        }

        // The four slide-out buttons get disabled position tweens aimed 1, 2 and 3 units right;
        // musicOn and musicOff share the distance 3.
        settings = Make("settingsButton").AddComponent<settings>();
        settings.home = Slider("home", 1f);
        settings.replay = Slider("replay", 2f);
        settings.musicOn = Slider("musicOn", 3f);
        settings.musicOff = Slider("musicOff", 3f);
    }

    /// <summary>
    /// Adds to made before anything else, then sets tag, parent and active state; a null parent
    /// leaves the object at the root.
    /// </summary>
    GameObject Make(string name, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        made.Add(gameObject);
        gameObject.tag = tag;
        gameObject.transform.parent = parent == null ? null : parent.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// A face layer: a UITexture at the given alpha plus a BoxCollider, which Touch needs enabled
    /// before any event from it reaches a tool; it sits at y 0.2 and the given x.
    /// </summary>
    GameObject Layer(string name, string tag, float alpha, float x = 0f)
    {
        GameObject layer = Make(name, tag);
        layer.transform.position = new Vector3(x, 0.2f, 0f);
        layer.AddComponent<UITexture>().alpha = alpha;
        layer.AddComponent<BoxCollider>();
        return layer;
    }

    GameObject Button(string name, bool on)
    {
        GameObject button = Make(name);
        // Both the UIButton and its TweenScale follow on, and State reports them as the enabled
        // and tween entries.
        button.AddComponent<UIButton>().isEnabled = on;
        button.AddComponent<TweenScale>().enabled = on;
        return button;
    }

    /// <summary>A tool starts hidden, unless a hidden group holds it, with the collider that meets
    /// its targets.</summary>
    T Tool<T>(string name, GameObject parent = null, string tag = "Untagged") where T : MonoBehaviour
    {
        // The active flag is parent != null: a root tool starts hidden until a Tap shows it, while
        // a tool inside a group follows that group.
        GameObject tool = Make(name, tag, parent, parent != null);
        tool.AddComponent<BoxCollider>();
        return tool.AddComponent<T>();
    }

    /// <summary>A settings button that slides out to the right by the given distance.</summary>
    GameObject Slider(string name, float distance)
    {
        GameObject slider = Make(name);
        TweenPosition tween = slider.AddComponent<TweenPosition>();
        // Only to is set, so from keeps its default of zero until something sets it.
        tween.to = new Vector3(distance, 0f, 0f);
        tween.enabled = false;
        return slider;
    }

    /// <summary>What a player sees and hears: the game's counts and sounds, and of each object the
    /// scene built whether it is shown, its x and what its widgets and components hold.</summary>
    public Dictionary<string, string> State()
    {
        AudioSource loop = soundManager.inGameLoopSource;
        AudioSource effects = soundManager.effectsSource;
        Dictionary<string, string> state = new Dictionary<string, string>
        {
            ["level"] = Application.loadedLevelName ?? "none",
            ["more apps cached"] = Chartboost.hasMoreApps(CBLocation.Default).ToString(),
            ["treatment"] = gameManager.treamentSequence.ToString(),
            ["wax strips counted"] = gameManager.countWaxStrip.ToString(),
            ["stones counted"] = gameManager.stonesCounter.ToString(),
            ["loop sound"] = loop.isPlaying ? loop.clip.name : "stopped",
            ["sound played"] = effects.isPlaying ? effects.clip.name : "none",
            ["shine bursts"] = shine.shineParticles.particleCount.ToString(),
            ["volume"] = AudioListener.volume.ToString(CultureInfo.InvariantCulture),
        };
        // One entry per made object under its name, then one per component it has, keyed as the
        // name, a space and a suffix such as soap alpha; a missing component gives null through ?.
        // and the Where drops it, so it adds no key.
        foreach (GameObject part in made)
        {
            // A destroyed object is checked first; shown means active in the whole hierarchy, so a
            // tool inside a hidden group reads hidden though it is active itself.
            state[part.name] = part == null ? "destroyed" : part.activeInHierarchy ? "shown" : "hidden";
            foreach (var item in new (string, object)[]
            {
                ("x", part.transform.position.x),
                ("alpha", part.GetComponent<UITexture>()?.alpha),
                ("value", part.GetComponent<UIProgressBar>()?.value),
                ("enabled", part.GetComponent<UIButton>()?.isEnabled),
                ("tween", part.GetComponent<TweenScale>()?.enabled),
                ("collider", part.GetComponent<Collider>()?.enabled),
                ("drag", part.GetComponent<UIDragObject>()?.enabled),
                ("emits", part.GetComponent<ParticleEmitter>()?.emit),
                ("animation", part.GetComponent<UI2DSpriteAnimation>()?.isPlaying),
                ("gravity", part.GetComponent<Rigidbody>()?.useGravity),
            }.Where(item => item.Item2 != null))
            {
                // A float is written with up to three decimals in the invariant culture, so 0.1f
                // reads 0.1 and 1f reads 1; a bool reads True or False.
                state[part.name + " " + item.Item1] = item.Item2 is float number
                    ? number.ToString("0.###", CultureInfo.InvariantCulture) : item.Item2.ToString();
            }
        }
        return state;
    }

    /// <summary>The treatment's steps in the order the scripts hand on, each played as a player
    /// would; each gives the physics steps it took.</summary>
    public (string name, Func<int> play)[] Treatment()
    {
        // Each entry pairs a name with a closure; nothing runs until play is called, and each call
        // of Treatment builds the array anew.
        return new (string, Func<int>)[]
        {
            ("soap", () => Use(soapButton, soap.gameObject, "OnTriggerStay", soapLayer)),
            ("shower", () => Use(showerButton, shower.gameObject, "OnTriggerStay", waterDrops, soapLayer)),
            ("towel", () => Use(towelButton, towel.gameObject, "OnTriggerStay", waterDrops)),
            ("wax strips", PlaceWaxStrips),
            ("pimple popper", () => Use(pimplePoperButton, pimplePoper.gameObject, "OnTriggerEnter", pimples)),
            ("shining tube", () => Tap(shiningButton, shiningTube) ? Use(null, shiningDrop.gameObject, "OnTriggerStay",
                shiningTubeSpot, shiningDropLayer) : 0),
            ("shining brush", () => Use(null, shiningBrush.gameObject, "OnTriggerStay", shiningMask)),
            ("mud mask", () => Use(mudMaskButton, mudMaskBrush.gameObject, "OnTriggerStay", mudMask)),
            ("shower 2", () => Use(shower2Button, shower.gameObject, "OnTriggerStay", mudMask)),
            ("towel 2", () => Use(towel2Button, towel.gameObject, "OnTriggerStay", waterDrops)),
            ("massage", () => Use(massageButton, massageHand.gameObject, "OnTriggerEnter", massageBarInc)),
            ("pressure stones", PlacePressureStones),
        };
    }

    /// <summary>Plays the treatment's steps from where the last call stopped up to the named one,
    /// which is left to the caller. A step already done does nothing, as its button is off.</summary>
    public void PlayUntil(string step)
    {
        var treatment = Treatment();
        // Runs steps from played up to, but not including, the named one and leaves played on it,
        // so a repeat call with that name runs nothing; a name not ahead in the list runs every
        // remaining step and then indexes past the array's end, throwing IndexOutOfRangeException.
        for (; treatment[played].name != step; played++)
        {
            treatment[played].play();
        }
    }

    /// <summary>Drags each strip onto its hair, then waits for the pulls.</summary>
    public int PlaceWaxStrips()
    {
        Tap(waxStripButton, waxStripsOnScreen);
        for (int i = 0; i < waxStrips.Length; i++)
        {
            // Strip i goes onto hair i, so both arrays must keep the same order and a count of
            // six.
            Drag(waxStrips[i].gameObject, hairs[i], "OnTriggerEnter");
        }
        // Then runs a fixed 7 seconds of frames, about 350, whatever the strips do, and that count
        // is the step's result.
        return RunFor(7f);
    }

    /// <summary>Drags each stone into its place, then runs frames while the stones are shown.</summary>
    public int PlacePressureStones()
    {
        for (int i = 0; i < stones.Length; i++)
        {
            // Stone i goes into place i, with one OnTriggerStay each rather than one per frame.
            Drag(stones[i].gameObject, stonePlaces[i], "OnTriggerStay");
        }
        // With no targets, Rub only runs frames until the pressureStones group is hidden or the
        // cap is reached; the drags themselves take no frame.
        return Rub(pressureStones, "OnTriggerStay");
    }

    /// <summary>A tap on a step's button shows its tool only when the button is shown and on.</summary>
    public static bool Tap(GameObject button, GameObject tool)
    {
        // Reads the button only, not the tool, so a tool already shown is still refused while its
        // button is off.
        bool on = button.activeInHierarchy && button.GetComponent<UIButton>().isEnabled;
        if (on)
        {
            tool.SetActive(true);
        }
        // One frame runs even for a refused tap, so time moves on either way, and a newly shown
        // tool gets its Start and Update before Use presses it.
        Engine.RunFrame(Step);
        return on;
    }

    public static void Press(GameObject tool, bool isPressed)
    {
        // Drag and Use bracket their work between OnPress true and OnPress false, in that order.
        tool.SendMessage("OnPress", isPressed);
    }

    /// <summary>The physics: a trigger event reaches the tool only while its target is shown and
    /// both colliders are on.</summary>
    public static void Touch(GameObject tool, GameObject target, string message)
    {
        // The target's collider is the message's argument, as Unity's trigger callbacks receive
        // the other Collider; the tool's own activity is not checked, only its collider.
        Collider other = target.GetComponent<Collider>();
        if (target.activeInHierarchy && other.enabled && tool.GetComponent<Collider>().enabled)
        {
            tool.SendMessage(message, other);
        }
    }

    /// <summary>Presses the tool, drops it on the target and releases it.</summary>
    public static void Drag(GameObject tool, GameObject target, string message)
    {
        Press(tool, true);
        Touch(tool, target, message);
        Press(tool, false);
    }

    /// <summary>Holds the tool over its targets, a physics step and a frame at a time, while it is
    /// shown.</summary>
    public static int Rub(GameObject tool, string message, params GameObject[] targets)
    {
        int steps = 0;
        // A tool hidden at the start gives 0 without any frame, since && skips steps++; otherwise
        // each pass sends every target its message before one frame runs.
        while (tool.activeInHierarchy && steps++ < MaxSteps)
        {
            foreach (GameObject target in targets)
            {
                Touch(tool, target, message);
            }
            Engine.RunFrame(Step);
        }
        return steps;
    }

    /// <summary>A whole step: taps the button (if any), presses the tool, works it over its
    /// targets until it is put away, and releases it.</summary>
    public static int Use(GameObject button, GameObject tool, string message, params GameObject[] targets)
    {
        // A refused tap ends the step at 0 before any press; with a null button there is no tap,
        // so the tool must already be shown. The tap's frame is not in the count.
        if (button != null && !Tap(button, tool))
        {
            return 0;
        }
        Press(tool, true);
        int steps = Rub(tool, message, targets);
        Press(tool, false);
        return steps;
    }

    public static int RunFor(float seconds)
    {
        int steps = 0;
        // Counts frames until steps * Step reaches seconds: RunFor(1f) gives about 50, and zero or
        // less gives 0 with no frame.
        for (; steps * Step < seconds; steps++)
        {
            Engine.RunFrame(Step);
        }
        return steps;
    }
}

/// <summary>The scene's event trigger on each stone: a press calls onStonePressed, a release
/// onStoneReleased.</summary>
public class StonePressTrigger : MonoBehaviour
{
    void OnPress(bool isPressed)
    {
        // Sent with no argument to the stone's own object, so the stone's scripts there receive
        // it.
        gameObject.SendMessage(isPressed ? "onStonePressed" : "onStoneReleased");
    }
}
