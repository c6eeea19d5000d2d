using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game at its splash scene and plays it from typed commands, one a line (see README).
/// Settings: GAME_DATA (data folder), GAME_WEB (web address; unset: the studio API stand-in
/// is started on 127.0.0.1 at GAME_PORT, or a free port).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (string.IsNullOrEmpty(EngineHost.WebAddress))
		{
			int port;
			int.TryParse(Environment.GetEnvironmentVariable("GAME_PORT"), out port);
			EngineHost.WebAddress = StudioServer.Start(port);
		}
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim())) break;
		}
		StudioServer.Stop();
		return 0;
	}

	/// <summary>
	/// Runs one typed command; false when the game should end.
	/// </summary>
	public static bool Command(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return true;
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0].ToLowerInvariant())
		{
			case "tap":
				Send(arg, "HostTap", null);
				break;
			case "type":
				string[] field = arg.Split(new[] { ' ' }, 2);
				if (Find(field[0]) == null) EngineHost.TypedText = arg;
				else Send(field[0], "HostType", field.Length > 1 ? field[1] : "");
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "tilt":
				float tilt = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
				EngineHost.SetAxis("Horizontal", tilt);
				EngineHost.SetAcceleration(new Vector3(tilt, 0, 0));
				break;
			case "click":
				EngineHost.ClickCaption = arg;
				break;
			case "focus":
				EngineHost.SetFocus(arg != "off");
				break;
			case "wait":
				EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return !EngineHost.QuitRequested;
			case "show":
				Console.Write(Show());
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + line);
				return true;
		}
		EngineHost.Step(EngineHost.FixedStep);
		return !EngineHost.QuitRequested;
	}

	static void Send(string objectName, string method, string value)
	{
		GameObject target = Find(objectName);
		if (target == null) Console.WriteLine("no active object named " + objectName);
		else if (value == null) target.SendMessage(method, SendMessageOptions.RequireReceiver);
		else target.SendMessage(method, value, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// The active object of that name; "NAME N" is the N-th of the rows that share a name (from 1).
	/// </summary>
	static GameObject Find(string name)
	{
		int space = name.LastIndexOf(' ');
		int place;
		if (space < 0 || !int.TryParse(name.Substring(space + 1), out place)) return GameObject.Find(name);
		foreach (Transform candidate in Object.FindObjectsOfType(typeof(Transform)))
		{
			if (candidate.gameObject.name == name.Substring(0, space) && --place == 0) return candidate.gameObject;
		}
		return null;
	}

	/// <summary>
	/// What is on screen: the scene, shown texts, tappable controls, OnGUI labels and the player's gold.
	/// </summary>
	public static string Show()
	{
		var text = new System.Text.StringBuilder();
		text.AppendLine("scene: " + EngineHost.CurrentSceneName);
		// Icons are blank art: one counts as shown unless the scripts moved it far aside, as they hide icons.
		foreach (Transform shown in Object.FindObjectsOfType(typeof(Transform)))
		{
			SpriteText sprite = shown.GetComponent<SpriteText>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.Text))
				text.AppendLine("text " + shown.name + ": " + sprite.Text.Replace("\n", " / "));
			else if (sprite == null && shown.name.EndsWith("Icon") && shown.localPosition.magnitude < 250f)
				text.AppendLine("icon " + shown.name);
			// Chevrons are shown by their clips' curves, which the engine stand-in does not sample.
			CarStatChevronController stat = shown.GetComponent<CarStatChevronController>();
			if (stat != null) text.AppendLine("chevrons " + shown.name + ": " + stat.value);
			UIProgressBar bar = shown.GetComponent<UIProgressBar>();
			if (bar != null) text.AppendLine("bar " + shown.name + ": " + bar.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		}
		var controls = new List<string>();
		foreach (Object control in Object.FindObjectsOfType(typeof(IUIObject)))
			controls.Add(((Component)control).gameObject.name);
		text.AppendLine("tap: " + string.Join(", ", controls));
		foreach (string label in EngineHost.GuiLabels)
			text.AppendLine("gui: " + label);
		foreach (string url in EngineHost.OpenedUrls)
			text.AppendLine("opened: " + url);
		text.AppendLine("gold: " + DriveOrDie.PlayerMoney);
		return text.ToString();
	}
}
