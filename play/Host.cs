// The host's part of the player: registers the two scenes, loads the menu, runs frames at 60 a
// second and turns typed commands into taps, button presses, swipes and key presses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    const float FrameTime = 1f / 60;

    /// <summary>
    /// Reset first clears objects, time, input and ad state left from before; loading the menu
    /// wakes its scripts, and one frame then gives them Start and a first Update.
    /// </summary>
    public Host()
    {
        Engine.Reset();
        Engine.AddScene(0, MenuScene.Build);
        Engine.AddScene(1, GameScene.Build);
        Engine.Load(0);
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one typed command.</summary>
    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "show":
                Show();
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                // The optional third word is the argument; FirstOrDefault gives null when there is
                // none.
                Press(words[1], words.Skip(2).FirstOrDefault());
                break;
            case "hold":
                // With no active CarCtrlMix, as in the menu scene, hold and release do nothing.
                Active<CarCtrlMix>()?.OnPointerDown(new PointerEventData());
                break;
            case "release":
                Active<CarCtrlMix>()?.OnPointerUp(new PointerEventData());
                break;
            case "click":
                Click(words[1]);
                break;
            case "drag":
                Drag(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Engine.Frame clears input right after Update, so a key pressed here is seen by
                // the Update of the next frame run and no later.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            default:
                Console.WriteLine("commands: show, wait S, press Type.Method [arg], hold, release, click NAME, drag PX, key R|E, quit");
                break;
        }
    }

    public void Wait(float seconds)
    {
        // The count is seconds times 60, rounded: 0.5 gives 30 frames, while 0.005 gives 0.3,
        // which rounds to none. Each frame advances game time by 1/60 times the time scale, so at
        // a time scale of 0 frames run but game time stands still.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// The first active object, in scene order, that has a T; null when none has.
    /// </summary>
    static T Active<T>() where T : class =>
        Engine.ActiveObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>A button: calls the public method on the scene's active component of that type.</summary>
    static void Press(string target, string argument)
    {
        string[] parts = target.Split('.');
        // The type is matched by its simple name, so "press A.B 3" calls B(3) on the first active
        // component whose class is named A; a given argument is parsed as an int, and with none
        // the method gets no arguments.
        var component = Engine.ActiveObjects().SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == parts[0]);
        var method = component?.GetType().GetMethod(parts[1]);
        if (method == null)
        {
            Console.WriteLine($"no active {target}");
            return;
        }
        method.Invoke(component, argument == null ? null : new object[] { int.Parse(argument) });
    }

    /// <summary>A tap on the named object, handed to the click handler on it or its parents.</summary>
    static void Click(string name)
    {
        var target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine($"no active {name}");
            return;
        }
        // The tap carries the target's position and a raycast hit on the target itself, so a
        // handler reading either one sees the clicked object.
        var tap = new PointerEventData { position = target.transform.position, pointerCurrentRaycast = new RaycastResult { gameObject = target } };
        // Walks up from the target through its parents; only the first object with a click handler
        // gets the tap, so a click on a label inside a button reaches the button.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            var handler = t.GetComponent<IPointerClickHandler>();
            if (handler != null)
            {
                handler.OnPointerClick(tap);
                return;
            }
        }
    }

    /// <summary>Swipes the shop's pages by px pixels and lets go.</summary>
    static void Drag(float px)
    {
        var snap = Active<snapScrolling>();
        if (snap == null)
        {
            Console.WriteLine("no active shop pages");
            return;
        }
        // Begins, moves and ends the drag at once; no frame runs here, so any snapping the
        // component does over frames shows only after a wait.
        snap.Scrolling(true);
        snap.GetComponent<RectTransform>().anchoredPosition += new Vector2(px, 0);
        snap.Scrolling(false);
    }

    /// <summary>Prints what a player would see and hear.</summary>
    public static void Show()
    {
        Console.WriteLine($"scene {Engine.Scene} ({(Engine.Scene == 0 ? "menu" : "game")}), time scale {Time.timeScale}");
        var car = Active<CarMove>();
        if (car != null)
        {
            Console.WriteLine($"  car at {car.transform.position} heading {car.transform.eulerAngles.z:0} speed {car.moveSpeed:0.00}");
        }
        foreach (var go in Engine.ActiveObjects())
        {
            // Names get the parent's name in front, one level only, as in
            // LosePanel/continueButton.
            string name = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
            string position = go.transform.position.ToString();
            if (go.GetComponent<Text>() is Text text)
            {
                Console.WriteLine($"  text {name}: \"{text.text}\"");
            }
            if (go.GetComponent<TextMesh>() is TextMesh mesh)
            {
                Console.WriteLine($"  text {name}: \"{mesh.text}\" at {position}");
            }
            if (go.GetComponent<Image>() is Image image)
            {
                Console.WriteLine($"  image {name}: {image.sprite?.name} fill {image.fillAmount:0.00} colour {image.color}");
            }
            // Panels, buttons, lights and police cars are picked out by name, and only police cars
            // print their position.
            if (go.name.EndsWith("Panel") || go.name.EndsWith("Button") || go.name.Contains("Light") || go.name.StartsWith("Police"))
            {
                Console.WriteLine($"  {name}{(go.name.StartsWith("Police") ? " at " + position : "")}");
            }
            if (go.GetComponent<Animation>() is Animation animation && animation.playing != null)
            {
                Console.WriteLine($"  animation {name}: {animation.playing} speed {animation[animation.playing].speed}");
            }
            if (go.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying)
            {
                Console.WriteLine($"  particles {name} at {position}");
            }
            if (go.GetComponent<AudioSource>() is AudioSource audio)
            {
                Console.WriteLine($"  sound {name}: {audio.clip?.name} volume {audio.volume}{(audio.isPlaying ? " playing" : "")}");
            }
        }
    }
}
