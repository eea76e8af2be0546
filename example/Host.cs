// The host's part: starts the Minigame scene as a launch of the program does, takes the player's
// commands (click NAME, wait SECONDS, wait-bar N) and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public sealed class Host
{
    public Host()
    {
        MinigameScene.Register();
        Engine.Launch("Minigame");
    }

    /// <summary>The first object of that name in the scene, active or not.</summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>Runs one command and returns what it says, then the screen.</summary>
    public string Run(string command)
    {
        var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        switch (parts.Length == 2 ? parts[0] : "")
        {
            case "click":
                said = Click(parts[1]);
                break;
            case "wait":
                for (int frames = (int)Math.Round(Number(parts[1]) / Engine.FrameTime); frames > 0; frames--) Engine.Frame();
                break;
            case "wait-bar":
                double wanted = Number(parts[1]);
                for (int frames = 0; frames < 600 && Time.timeScale != 0f && (RPB.Instance == null || RPB.Instance.currentAmount < wanted); frames++) Engine.Frame();
                break;
            default:
                said = "unknown command: " + command + "\n";
                break;
        }
        return said + Screen();
    }

    /// <summary>A click does nothing unless the button is active in the hierarchy and interactable; it runs in a frame.</summary>
    string Click(string name)
    {
        var button = Engine.Objects.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name);
        if (button == null) return "no button " + name + "\n";
        if (!button.gameObject.activeInHierarchy || !button.interactable) return name + " can't be clicked\n";
        button.onClick?.Invoke();
        Engine.Frame();
        return "";
    }

    static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    public string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "== t {0:0.00} frame {1} scale {2} ==", Time.time, Time.frameCount, Time.timeScale));
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf && (o.name == "Canvas" || o.GetComponent<Rigidbody>() != null)))
            Print(screen, root, 0);
        screen.AppendLine("sounds: " + string.Join(", ", Engine.TakeSounds()));
        return screen.ToString();
    }

    static void Print(StringBuilder screen, GameObject shown, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2) + shown.name);
        var text = shown.GetComponent<Text>();
        if (text != null) line.Append(": \"" + text.text + "\"");
        var image = shown.GetComponent<Image>();
        if (image != null) line.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount));
        var slider = shown.GetComponent<Slider>();
        if (slider != null) line.Append(string.Format(CultureInfo.InvariantCulture, " value {0:0.00}", slider.value));
        var button = shown.GetComponent<Button>();
        if (button != null) line.Append(button.interactable ? " [button]" : " [button, disabled]");
        var body = shown.GetComponent<Rigidbody>();
        if (body != null) line.Append(string.Format(CultureInfo.InvariantCulture, " x {0:0.0} v {1:0.0}", body.transform.position.x, body.velocity.magnitude));
        screen.AppendLine(line.ToString());
        for (int i = 0; i < shown.transform.childCount; i++)
        {
            var child = shown.transform.GetChild(i).gameObject;
            if (child.activeSelf) Print(screen, child, depth + 1);
        }
    }
}
