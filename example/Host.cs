using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host: loads scene 0, runs frames of 1/30 s and takes commands on standard input,
/// one a line: wait SECONDS, tap [X Y], drag X Y1 Y2, press NAME, look, quit. Screen pixels count
/// from the bottom left of a 720 x 1280 screen.
/// </summary>
public static class Host
{
	public const float step = 1 / 30f;

	public static void Start (string prefsFile)
	{
		Player.Boot (Scenes.build, prefsFile);
	}

	public static void Wait (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds / step); i++)
			Player.Frame (step);
	}

	/// <summary>
	/// A touch for one frame, released the next.
	/// </summary>
	public static void Tap (float x = Screen.width / 2f, float y = Screen.height / 2f)
	{
		Touch (TouchPhase.Began, x, y);
		Touch (TouchPhase.Ended, x, y);
	}

	/// <summary>
	/// A touch at y1 that moves to y2 in ten steps, one a frame, then lifts.
	/// </summary>
	public static void Drag (float x, float y1, float y2)
	{
		Touch (TouchPhase.Began, x, y1);
		for (int i = 1; i <= 10; i++)
			Touch (TouchPhase.Moved, x, y1 + (y2 - y1) * i / 10);
		Touch (TouchPhase.Ended, x, y2);
	}

	static void Touch (TouchPhase phase, float x, float y)
	{
		Player.Touch (phase, new Vector2 (x, y));
		Player.Frame (step);
	}

	public static bool Press (string name)
	{
		return Player.Press (name);
	}

	/// <summary>
	/// Every active Text, the background, the music, the camera, where the character and the
	/// monster are on screen, and the buttons that can be pressed now.
	/// </summary>
	public static string Look ()
	{
		var texts = Player.active.Select (o => o.GetComponent<Text> ()).Where (t => t != null && t.enabled);
		string look = string.Concat (texts.Select (t => t.name + ": " + t.text.Replace ("\n", "\\n") + "\n"));
		if (UIManager._instance)
			look += "background: " + UIManager._instance.bg.sprite?.name + "\n";
		AudioSource music = Player.active.Select (o => o.GetComponent<AudioSource> ()).FirstOrDefault (a => a != null && a.clip != null);
		if (music != null)
			look += "music: " + music.clip.name + " at " + music.volume + (music.isPlaying ? "" : ", stopped") + "\n";
		Camera cam = Camera.main;
		if (cam != null) {
			look += "camera: " + cam.transform.position.x + " " + cam.transform.position.y + " " + cam.transform.position.z + " size " + cam.orthographicSize + "\n";
			look += screen ("character", character._instance, cam) + screen ("monster", GameManager._instance ? GameManager._instance.mon : null, cam);
		}
		return look + "press: " + string.Join (" ", Player.pressable) + "\n";
	}

	static string screen (string name, Component c, Camera cam)
	{
		if (!c)
			return "";
		Vector3 p = cam.WorldToScreenPoint (c.transform.position);
		return name + ": " + Math.Round (p.x) + " " + Math.Round (p.y) + "\n";
	}

	public static void Main (string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Start (args.Length > 0 ? args [0] : "prefs.txt");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			float[] n = w.Skip (1).Select (s => float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray ();
			switch (w.Length > 0 ? w [0] : "") {
			case "wait" when n.Length >= 1:
				Wait (n [0]);
				break;
			case "tap":
				if (n.Length >= 2)
					Tap (n [0], n [1]);
				else
					Tap ();
				break;
			case "drag" when n.Length >= 3:
				Drag (n [0], n [1], n [2]);
				break;
			case "press" when w.Length >= 2:
				if (!Press (w [1]))
					Console.WriteLine ("can't press " + w [1]);
				break;
			case "look":
				Console.Write (Look ());
				break;
			case "quit":
				return;
			case "":
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		}
	}
}
