using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the game as the example host does and reads what the player would see and hear.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter printed = new StringWriter ();

	protected GameTest ()
	{
		Console.SetOut (printed);
	}

	/// <summary>
	/// What was printed since the last call, which holds no exception that the game threw.
	/// </summary>
	protected string Printed ()
	{
		string s = printed.ToString ();
		printed.GetStringBuilder ().Clear ();
		Assert.DoesNotContain ("Exception: ", s);
		return s;
	}

	public void Dispose ()
	{
		Printed ();
	}

	protected static GameManager gm => GameManager._instance;

	/// <summary>
	/// Past the splash and through chapter 0 to play.
	/// </summary>
	protected static void Play (string prefs = null)
	{
		Host.Start (prefs);
		Host.Wait (6.2f);
		Host.Press ("next");
		Host.Wait (2.2f);
		Host.Press ("next");
	}

	/// <summary>
	/// Presses next until the story closes.
	/// </summary>
	protected static void CloseStory ()
	{
		Until (() => Host.Press ("next") && gm.im.allowTouch);
	}

	protected static GameObject Find (string name) => Player.active.FirstOrDefault (o => o.name == name);

	protected static string Text (string name) => Find (name).GetComponent<Text> ().text;

	protected static void Until (Func<bool> done, float seconds = 120)
	{
		for (float t = 0; !done (); t += Host.step) {
			Assert.True (t < seconds, "timed out");
			Player.Frame (Host.step);
		}
	}
}
