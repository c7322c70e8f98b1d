// The host's part, which Unity and the player do on a phone: starts the game in a scene, runs its frames and
// turns typed lines into the player's input. Usage: dotnet run --project example -- [Menu|Race1|Race2|Race3|Splash]
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed for any line that matches no command or whose argument does not parse, such as "wait
    /// soon" or "key Space".
    /// </summary>
    const string Help = "commands: wait S | key G|LeftArrow|RightArrow|Escape | call Type.Method [number|object|name] | toggle Name Type.Method | show Name | quit";

    public static int Main(string[] args)
    {
        // With no argument the Menu starts; an unknown scene name ends the run with exit code 2
        // before any scene loads.
        string scene = args.Length > 0 ? args[0] : "Menu";
        if (!Scenes.Names.Contains(scene))
        {
            Console.Error.WriteLine("No scene " + scene + "; the scenes are " + string.Join(", ", Scenes.Names));
            return 2;
        }
        Scenes.Start(scene);
        string line;
        // The loop stops when the game asks to quit through Engine.QuitRequested, when input ends,
        // or on a "quit" line, and all three give exit code 0.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one and blank lines are skipped, so "key  G" works the same
            // as "key G".
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            // The command is echoed in its normalised form so the output shows which lines each
            // command produced.
            Console.WriteLine("> " + string.Join(" ", words));
            Run(words);
        }
        return 0;
    }

    static void Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        // Seconds parse with the invariant culture, so "1.5" means one and a half on any machine.
        if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            Scenes.Wait(seconds);
        else if (words[0] == "key" && Enum.TryParse(arg, true, out KeyCode key))
        {
            // The key is pressed and then one frame runs, which is the frame in which scripts can
            // see it as pressed.
            Engine.Press(key);
            Engine.Frame();
        }
        else if (words[0] == "call" && arg != null)
        {
            Call(arg, words.Length > 2 ? words[2] : null);
            Engine.Frame();
        }
        else if (words[0] == "toggle" && words.Length > 2 && Scenes.Find<Toggle>(arg) != null)
        {
            Toggle toggle = Scenes.Find<Toggle>(arg);
            toggle.isOn = !toggle.isOn;
            Call(words[2], null);
            Engine.Frame();
        }
        else if (words[0] == "show" && arg != null)
        {
            // Several objects can share a name, such as the four wheels, and each one gets its own
            // line.
            foreach (GameObject obj in Engine.Objects.Where(o => o.name == arg))
                Console.WriteLine(Describe(obj));
        }
        else
            Console.WriteLine(Help);
    }

    /// <summary>A button click: the public method of the scene's script, with a number, an object's name,
    /// or a plain name as its argument.</summary>
    static void Call(string target, string arg)
    {
        // Only the first script whose type name matches is used, and a target without exactly one
        // dot finds no method.
        string[] parts = target.Split('.');
        MonoBehaviour script = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(s => s.GetType().Name == parts[0]);
        MethodInfo[] methods = script == null || parts.Length != 2 ? new MethodInfo[0]
            : script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1)).ToArray();
        // False sorts before true, so overloads taking a string come last: "call
        // UIFunctions.LoadLevel 2" runs LoadLevel(int), and only a non-number falls through to
        // LoadLevel(string).
        foreach (MethodInfo method in methods.OrderBy(m => m.GetParameters().FirstOrDefault()?.ParameterType == typeof(string)))
        {
            object[] values = new object[0];
            if (arg != null)
            {
                Type type = method.GetParameters()[0].ParameterType;
                // If the parameter cannot take the argument, such as a name with no object, that
                // overload is skipped rather than passed null.
                object value = type == typeof(int) && int.TryParse(arg, out int number) ? number
                    : type == typeof(GameObject) ? Scenes.Find(arg)
                    : type == typeof(string) ? arg : null;
                if (value == null)
                    continue;
                values = new[] { value };
            }
            try
            {
                method.Invoke(script, values);
            }
            catch (TargetInvocationException e)
            {
                // An exception from the game is printed and the host keeps running; the method
                // still counts as called, so the not-found line is not printed.
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return;
        }
        // Reached when there is no such script, no method with that name and parameter count, or
        // no overload that accepts the argument.
        Console.WriteLine("No button " + target + (arg == null ? "" : " " + arg) + " in this scene");
    }

    /// <summary>One line: active or not, position z, and what each component shows.</summary>
    static string Describe(GameObject obj)
    {
        // An object that is active itself but sits under an inactive parent is shown apart, for
        // example a race lock inside the hidden CareerPanel.
        string line = obj.name + ": " + (obj.activeInHierarchy ? "active" : obj.activeSelf ? "active in an inactive parent" : "inactive")
            + " z=" + obj.transform.position.z.ToString("0.##", CultureInfo.InvariantCulture);
        foreach (Component component in obj.GetComponents<Component>())
        {
            // The first matching arm wins; a Transform shows only when it is turned about z, and
            // components with no arm, such as Collider, add nothing.
            string shown = component switch
            {
                Text text => "text \"" + text.text + "\" " + text.color,
                Image image => "image " + image.sprite?.name + " " + image.color,
                Button button => "interactable " + button.interactable,
                Slider slider => "value " + slider.value,
                Toggle toggle => "isOn " + toggle.isOn,
                AudioSource sound => "sound " + sound.clip?.name + (sound.isPlaying ? " playing" : " stopped")
                    + " volume " + sound.volume.ToString("0.##", CultureInfo.InvariantCulture)
                    + " pitch " + sound.pitch.ToString("0.##", CultureInfo.InvariantCulture),
                Animation animation => "animation " + animation.clip?.name + (animation.isPlaying ? " playing" : " stopped"),
                Rigidbody body => "velocity " + body.velocity.z.ToString("0.##", CultureInfo.InvariantCulture),
                Transform transform when transform.eulerAngles.z != 0f => "turned " + transform.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture),
                MonoBehaviour script => script.GetType().Name,
                _ => null,
            };
            if (shown != null)
                line += ", " + shown;
        }
        return line;
    }
}
