// The start: does the host's part. It builds the scenes, loads scene 0 and plays typed commands,
// one a line, until the end of input or Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.quitting += () => Environment.Exit(0);
		Host.Load(0);
		for (string line; (line = Console.ReadLine()) != null;) Console.Write(Do(line));
	}

	/// <summary>Plays one command and returns what it prints.</summary>
	public static string Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		KeyCode[] keys = words.Skip(1).Select(k => Enum.TryParse(k, true, out KeyCode key) ? key : KeyCode.None).ToArray();
		switch (words.FirstOrDefault())
		{
			case null:
				break;
			case "wait":
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "hold":
				Host.Hold(keys);
				break;
			case "release":
				Host.Release(keys);
				break;
			case "press":
				Host.Hold(keys);
				Host.Frame();
				Host.Release(keys);
				Host.Frame();
				break;
			case "click":
				// An inactive or non-interactable button does nothing, as in the engine.
				Host.Frame(() => Host.Active<Button>().FirstOrDefault(b => b.gameObject.name == words[1] && b.interactable)?.onClick());
				break;
			case "slide":
				Host.Frame(() => Host.Active<Slider>().First(s => s.gameObject.name == words[1]).value = float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "show":
				return Show();
			default:
				return "commands: wait SECONDS, hold KEY..., release KEY..., press KEY..., click NAME, slide music|sounds VALUE, show\n";
		}
		return "";
	}

	/// <summary>
	/// The active scene: texts, bars, buttons and sliders by object name, the camera's colour, the
	/// visible objects counted by name, what each audio source plays and the sounds since the last show.
	/// </summary>
	static string Show()
	{
		var s = new StringBuilder().AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
		foreach (GameObject go in Host.Objects().Where(g => g.activeInHierarchy))
		{
			if (go.GetComponent<Text>() is Text text && text.text != "") s.AppendLine(go.name + ": " + text.text.Replace("\n", " / "));
			if (go.GetComponent<Image>() is Image image) s.AppendLine(go.name + " bar: " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + (image.sprite == null ? "" : " " + image.sprite.name));
			if (go.GetComponent<Button>() is Button button) s.AppendLine(go.name + " button: " + (button.interactable ? "on" : "off"));
			if (go.GetComponent<Slider>() is Slider slider) s.AppendLine(go.name + " slider: " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			if (go.GetComponent<Camera>() is Camera camera) s.AppendLine("camera colour: " + camera.backgroundColor);
			foreach (AudioSource source in go.GetComponents<AudioSource>().Where(a => a.playing != null))
				s.AppendLine(go.name + " plays " + source.playing.name + " at volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
		}
		foreach (var seen in Host.Active<SpriteRenderer>().Where(r => r.isVisible).GroupBy(r => Root(r.transform).gameObject.name))
			s.AppendLine("seen " + seen.Key + " x" + seen.Count() + " at " + Root(seen.First().transform).position);
		foreach (var sound in AudioSource.played.GroupBy(p => p))
			s.AppendLine("played " + sound.Key + " x" + sound.Count());
		AudioSource.played.Clear();
		return s.ToString();
	}

	static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);
}
