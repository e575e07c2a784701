// The host's part: starts the stand-in server, loads "DEMO", then runs one command a line from
// standard input: frames N, press KEY, release KEY, click NAME, gui CAPTION [N], screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        using (var server = new StandInServer())
        {
            Scenes.Register(server.Url);
            Host.LoadFirst("DEMO");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                string rest = string.Join(" ", words.Skip(1));
                Console.WriteLine("> " + line.Trim());
                switch (words[0])
                {
                    case "frames": Host.Frames(int.Parse(rest)); break;
                    case "press": Host.Press(Enum.Parse<KeyCode>(rest)); break;
                    case "release": Host.Release(Enum.Parse<KeyCode>(rest)); break;
                    case "click": if (!Host.Click(rest)) Console.WriteLine("no active button " + rest); break;
                    case "gui":
                        int nth = 1;
                        if (words.Length > 2 && int.TryParse(words[words.Length - 1], out nth)) rest = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                        else nth = 1;
                        Host.ClickGUI(rest, nth);
                        break;
                    case "screen": Screen(); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
        }
    }

    static void Screen()
    {
        Console.WriteLine("==== screen at " + Time.time.ToString("F2") + " s");
        Console.WriteLine("  Ambient light " + RenderSettings.ambientLight);
        foreach (GUI.Control control in Host.Controls.Where(c => c.Caption.Trim() != "")) Console.WriteLine("  " + control);
        foreach (GameObject go in Host.Objects)
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            if (text != null && text.text != "") Console.WriteLine("  Text " + go.name + ": " + text.text.Replace("\n", " / "));
            if (image != null) Console.WriteLine("  Image " + go.name + ": fill " + image.fillAmount.ToString("F2") + " " + image.color);
            if (go.GetComponent<Button>() != null) Console.WriteLine("  Button " + go.name);
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) Console.WriteLine("  Sound " + go.name + ": volume " + audio.volume.ToString("F2"));
        }
        Player player = UnityEngine.Object.FindObjectOfType<Player>();
        if (player != null) Console.WriteLine("  Player at " + player.transform.position + ", camera at " + Camera.main.transform.position);
    }
}
