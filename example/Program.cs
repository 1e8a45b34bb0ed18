// The console host: starts IntroScene and runs the game one command a line from standard input:
//   key NAME                          one frame with that key down
//   wait SECONDS                      frames of a tenth of a second, in real time
//   call TYPE METHOD [INDEX]          what a button's click calls, on the INDEX-th live TYPE
//   set TYPE PROPERTY VALUE [INDEX]   what a slider, toggle or input field calls
//   show                              the scene and every live Text, Slider, Toggle, InputField and Image
// It stops at the end of the input or when the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

const float step = 0.1f;
var quit = false;
var loaded = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.sceneLoaded += scene => loaded = true;
SceneManager.LoadScene("IntroScene");
EngineLoop.Frame(0f);
EngineLoop.Frame(0f);

for (var line = Console.ReadLine(); line != null && !quit; line = Console.ReadLine())
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

    if (words.Length == 0)
        continue;

    Console.WriteLine("> " + line);

    try
    {
        switch (words[0])
        {
            case "key":
                EngineLoop.Frame(step, Enum.Parse<KeyCode>(words[1], true));
                break;
            case "wait":
                for (var time = 0f; time < float.Parse(words[1], CultureInfo.InvariantCulture) && !quit; time += step)
                {
                    Thread.Sleep((int)(step * 1000));
                    EngineLoop.Frame(step);
                }
                break;
            case "call":
                var target = Find(words[1], words.Length > 3 ? words[3] : "0");
                target.GetType().GetMethod(words[2]).Invoke(target, null);
                break;
            case "set":
                var component = Find(words[1], words.Length > 4 ? words[4] : "0");
                var property = component.GetType().GetProperty(words[2]);
                property.SetValue(component, Convert.ChangeType(words[3], property.PropertyType, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command " + words[0]);
                break;
        }

        // Frames after each command start what it made or loaded, as the next rendered ones would.
        do
        {
            loaded = false;
            EngineLoop.Frame(0f);
        }
        while (loaded);
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
    }
}

static Object Find(string typeName, string index)
{
    var type = new[] { typeof(Object).Assembly, typeof(Scenes).Assembly, typeof(Utils.Game).Assembly }
        .SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);

    return Object.FindObjectsOfType(type)[int.Parse(index)];
}

static void Show()
{
    Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);

    foreach (var component in Object.FindObjectsOfType<Component>())
    {
        var value = component switch
        {
            Text text => text.text,
            Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
            Toggle toggle => toggle.isOn.ToString(),
            InputField inputField => inputField.text,
            Image image => image.sprite == null ? "none" : image.sprite.name,
            _ => null,
        };

        if (value != null)
        {
            var path = component.gameObject.name;

            for (var parent = component.GetComponent<RectTransform>().parent; parent != null; parent = parent.parent)
                path = parent.gameObject.name + "/" + path;

            Console.WriteLine($"  {component.GetType().Name} {path}: {value}");
        }
    }
}
