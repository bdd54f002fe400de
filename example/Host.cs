// The engine's part at run time: runs frames and takes the typed commands (clicks, pointer,
// drags, touches, time), and shows the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    public const string Usage = "commands: click NAME [N] | down NAME | up NAME | drag NAME DX DY | touch ID X Y | lift ID | wait SECONDS | show | quit";

    readonly Scene scene;
    readonly TextWriter output;

    public Host(Scene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
    }

    /// <summary>Runs one command line and a frame after it; false once the command is quit.</summary>
    public bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float a = 0, b = 0;
        bool Number(int i, out float value) { return float.TryParse(words.ElementAtOrDefault(i), NumberStyles.Float, CultureInfo.InvariantCulture, out value); }
        switch (words[0])
        {
            case "quit" when words.Length == 1:
                return false;
            case "show" when words.Length == 1:
                Show();
                return true;
            case "wait" when words.Length == 2 && Number(1, out a):
                EngineHost.Run(a);
                return true;
            case "click" when words.Length == 2 || (words.Length == 3 && Number(2, out a)):
                if (!Click(words[1], words.Length == 3 ? (int)a : 1)) output.WriteLine("no active button " + words[1]);
                break;
            case "down" when words.Length == 2:
            case "up" when words.Length == 2:
                if (!Pointer(words[1], words[0] == "down")) output.WriteLine("no active object " + words[1]);
                break;
            case "drag" when words.Length == 4 && Number(2, out a) && Number(3, out b):
                if (!Drag(words[1], a, b)) output.WriteLine("no active scroll view " + words[1]);
                break;
            case "touch" when words.Length == 4 && int.TryParse(words[1], out var id) && Number(2, out a) && Number(3, out b):
                EngineHost.Touch(id, a, b);
                break;
            case "lift" when words.Length == 2 && int.TryParse(words[1], out var finger):
                EngineHost.Lift(finger);
                break;
            default:
                output.WriteLine(Usage);
                return true;
        }
        EngineHost.Frame();
        return true;
    }

    static GameObject[] Active(string name)
    {
        return Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.name == name && t.gameObject.activeInHierarchy).Select(t => t.gameObject).ToArray();
    }

    /// <summary>Clicks the n-th active, interactable button of that name.</summary>
    public bool Click(string name, int n = 1)
    {
        var button = Active(name).Select(go => go.GetComponent<Button>()).Where(x => x != null && x.interactable && x.enabled).ElementAtOrDefault(n - 1);
        if (button == null) return false;
        button.onClick.Invoke();
        return true;
    }

    public bool Pointer(string name, bool down)
    {
        var target = Active(name).FirstOrDefault();
        if (target == null) return false;
        if (down)
            foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData(null));
        else
            foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData(null));
        return true;
    }

    /// <summary>Pointer down on a scroll view, its content moved by dx, dy over a frame, pointer up.</summary>
    public bool Drag(string name, float dx, float dy)
    {
        var view = Active(name).Select(go => go.GetComponent<SingleScrollView>()).FirstOrDefault(v => v != null);
        if (view == null) return false;
        Pointer(name, true);
        EngineHost.Frame();
        view.Content.localPosition += new Vector3(dx, dy, 0);
        EngineHost.Frame();
        Pointer(name, false);
        return true;
    }

    /// <summary>Prints the active UI: texts, sprites, colours, fills, slider values, interactable state.</summary>
    public void Show()
    {
        Show(scene.Canvas, 0);
    }

    void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var parts = new System.Collections.Generic.List<string>();
        var text = t.GetComponent<Text>();
        if (text != null && text.enabled) parts.Add("\"" + text.text + "\"");
        var image = t.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            if (image.sprite != null) parts.Add("sprite=" + image.sprite.name);
            if (image.color != Color.white) parts.Add("color=" + image.color);
            if (image.fillAmount < 1f) parts.Add("fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        }
        var slider = t.GetComponent<Slider>();
        if (slider != null) parts.Add("slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
        var button = t.GetComponent<Button>();
        if (button != null) parts.Add(button.interactable ? "button" : "button (not interactable)");
        if (parts.Count > 0) output.WriteLine(new string(' ', depth * 2) + t.name + ": " + string.Join(" ", parts));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
