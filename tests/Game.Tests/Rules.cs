/*
 * Checks the data and arithmetic that the scenario tests rest on by calling the game's classes
 * directly. The areas covered are story parsing and timestamps, stage and upgrade costs, the
 * boost, panel limits, story scrolling and flings, and the hue, saturation and brightness colour
 * type. Several tests reach play first and then set values straight on the game manager instead of
 * earning them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: story data, stage and upgrade arithmetic, panel bounds, scrolling
/// and colours.
/// </summary>
public class Rules : GameTest
{
	[Fact]
	public void StoryLoaderSplitsChaptersAndPagesAndFormatsComments ()
	{
		StoryLoader loader = new StoryLoader ();
		// Chapter 0 splits into two pages and chapter 3 into three. In decode, each line's three
		// underscore-separated parts become the mark, the name and then, after a colon and a line
		// break, the text. The first mark is left plain while the other two are wrapped in a
		// colour tag, and both the blank line and the line without underscores produce nothing.
		Assert.Equal (2, loader.getStory (0).Length);
		Assert.Equal (3, loader.getStory (3).Length);
		Assert.StartsWith ("[公告]", loader.getStory (6) [0]);
		Assert.Equal ("推 <color=#FFFF66FF>a</color><color=#998500FF>:\nb</color>\n<color=#FF6666FF>噓</color> <color=#FFFF66FF>c</color><color=#998500FF>:\nd</color>\n<color=#FF6666FF>→</color> <color=#FFFF66FF>e</color><color=#998500FF>:\nf</color>\n",
			loader.decode ("推_a_b\n噓_c_d\n\nxy\n→_e_f"));
	}

	[Fact]
	public void StoryTimesOnlyForChaptersZeroToFourAndArrowsNeverAdvanceTheMinute ()
	{
		StoryLoader loader = new StoryLoader ();
		// Only chapters 0 to 4 have a time. With the time flag, decode gives one timestamp per
		// comment, starting from chapter 0's 11/05 09:31. Arrow comments never move the minute,
		// while forty push comments move it upward, in order, to 32–34. Substring(9) reads the
		// minute after "11/05 09:".
		Assert.Equal ("", loader.getTime (5));
		Assert.StartsWith ("02/14 00:05\n\n", loader.getTime (4));
		string arrows = string.Concat (Enumerable.Repeat ("→_a_b\n", 40));
		Assert.Equal (string.Concat (Enumerable.Repeat ("11/05 09:31\n\n", 40)), loader.decode (arrows, true, 0));
		int[] minutes = loader.decode (arrows.Replace ("→", "推"), true, 0).Split ("\n\n").SkipLast (1).Select (t => int.Parse (t.Substring (9))).ToArray ();
		Assert.Equal (minutes.OrderBy (m => m), minutes);
		Assert.InRange (minutes.Last (), 32, 34);
	}

	[Fact]
	public void AStageUpCarriesExpOverAndTakesOneStageAtATime ()
	{
		Play ();
		// At stage 0, 450 points pass the 400 needed and carry 50 over. At stage 1, 3000 points
		// leave 2250 after the 800, yet only one stage is taken per call; addExp(0) then takes the
		// next, and 2250 - 1600 = 650.
		gm.addExp (450, false);
		Assert.Equal ((1, 50), (gm.version, gm.exp));
		CloseStory ();
		gm.addExp (3000, false);
		Assert.Equal ((2, 2250), (gm.version, gm.exp));
		CloseStory ();
		gm.addExp (0, false);
		Assert.Equal ((3, 650), (gm.version, gm.exp));
	}

	[Fact]
	public void TheBoostMultipliesTapsOnly ()
	{
		Play ();
		// With the boost on, only taps (the default second argument) are multiplied, so 1 + 8 = 9.
		gm.activeSuper (true);
		gm.addExp (1, false);
		Assert.Equal (1, gm.exp);
		gm.addExp (1);
		Assert.Equal (9, gm.exp);
	}

	[Fact]
	public void UpgradesCostFortyTimesTwoToTheLevelAndTheFreeOneCostsNothing ()
	{
		Play ();
		// The cost is 40 * 2^level: 40 at level 0 and 320 at level 3. Production at level 3 is 4,
		// and autoProduce(1) gives the next level's 8. The free levelup keeps all 100 points,
		// after which a paid one fails, since 100 is short of the 640 that level 4 costs.
		Assert.Equal ((40, 0, 1), (gm.autoUpgradeRequirement (), gm.autoProduce (), gm.autoProduce (1)));
		gm.autoLevel = 3;
		Assert.Equal ((320, 4, 8), (gm.autoUpgradeRequirement (), gm.autoProduce (), gm.autoProduce (1)));
		gm.addExp (100, false);
		Assert.True (gm.levelupAuto (true));
		Assert.Equal ((4, 100), (gm.autoLevel, gm.exp));
		Assert.False (gm.levelupAuto ());
	}

	[Fact]
	public void AVideoAfterAResetRewardsOnce ()
	{
		Play ();
		// Each run's video raises the charges from 1 to 2 and the reset brings them back, so a
		// video after a reset is rewarded only once.
		for (int run = 0; run < 2; run++) {
			gm.uim.uiSuperPanel.showPanel (true);
			Host.Wait (0.5f);
			Host.Press ("superVideo");
			Assert.EndsWith ("充能: 2", Text ("superText"));
			gm.resetGame ();
			Host.Wait (6.3f);
			CloseStory ();
		}
	}

	[Fact]
	public void UpgradeInfoReadsMaxAtSevenAndHidesTheButtonsAboveIt ()
	{
		Play ();
		Host.Press ("upgrade");
		UpgradePanel panel = gm.uim.uiUpgradePanel;
		// Level 7 still shows an upgrade to Max with its price. From level 8 the text reads full
		// and both pay buttons are hidden.
		panel.updateInfo (6, 32, 64, 2560);
		Assert.Equal ("等級 6→7\n增加力 32→64", Text ("description"));
		panel.updateInfo (7, 64, 128, 5120);
		Assert.Equal ("等級 7→Max\n增加力 64→128", Text ("description"));
		Assert.Equal ("5120維修", Text ("upgradePayText"));
		panel.updateInfo (8, 128, 256, 10240);
		Assert.Equal ("等級 Max\n增加力 128\n(等級已滿)", Text ("description"));
		Assert.Null (Find ("upgradePay"));
		Assert.Null (Find ("upgradeVideo"));
	}

	[Fact]
	public void DiaryOnlyPagesWithinTheStagesReachedAndReopensAtPageZero ()
	{
		Play ();
		Host.Press ("diary");
		// At stage 0 there is no page to the right. After one stage, one right press is allowed,
		// and reopening the diary starts at x 0 on page 0.
		Assert.False (Host.Press ("diaryRight"));
		Host.Press ("diaryClose");
		gm.lvlUpCheat ();
		CloseStory ();
		Host.Press ("diary");
		Host.Press ("diaryRight");
		Assert.False (Host.Press ("diaryRight"));
		Host.Press ("diaryClose");
		Host.Press ("diary");
		Assert.Equal (0, gm.uim.uiDiaryPanel.pages.anchoredPosition.x);
		Assert.False (Host.Press ("diaryLeft"));
		Assert.True (Host.Press ("diaryRight"));
	}

	[Fact]
	public void StoryScrollOvershootsBySeventyFiveThenEasesBackToItsLimits ()
	{
		Host.Start (null);
		Host.Wait (6.2f);
		Host.Press ("next");
		Host.Wait (2.2f);
		RectTransform text = gm.storym.textUI.rectTransform;
		// Dragging far up stops 75 past the upper limit: (17 - 13) * 45 + 161 = 341, plus 75 makes
		// 416, and within 3 s it eases back to 341. Dragging far down stops at 75, which is 75
		// under the lower limit of 150, and eases back to it. In the next chapter, which shows no
		// drag hint, the upward overshoot reaches only 150 + 75 = 225.
		gm.storym.dragIt (1000);
		Assert.Equal ((17 - 13) * 45 + 161 + 75, text.anchoredPosition.y);
		Host.Wait (3);
		Assert.Equal (341, text.anchoredPosition.y, 0);
		gm.storym.dragIt (-1000);
		Assert.Equal (75, text.anchoredPosition.y);
		Host.Wait (3);
		Assert.Equal (150, text.anchoredPosition.y, 0);
		CloseStory ();
		gm.lvlUpCheat ();
		Until (() => Find ("next") != null);
		Assert.Null (Find ("dragHint"));
		gm.storym.dragIt (1000);
		Assert.Equal (225, text.anchoredPosition.y);
	}

	[Fact]
	public void FlingSpeedComesFromTheLastFiveTouchSamples ()
	{
		Host.Start (null);
		Host.Wait (6.2f);
		Host.Press ("next");
		Host.Wait (2.2f);
		int[] ys = { 100, 110, 125, 140, 160, 170, 170 };
		// Seven frames of touch: it begins at 100, moves through 110 to 170, and ends at 170. The
		// expected speed is the 60-pixel rise from 110 to 170 times 15, eased one step toward 0 by
		// SmoothStep.
		for (int i = 0; i < ys.Length; i++) {
			Player.Touch (i == 0 ? TouchPhase.Began : i < ys.Length - 1 ? TouchPhase.Moved : TouchPhase.Ended, new Vector2 (360, ys [i]));
			Player.Frame (Host.step);
		}
		Assert.Equal (Mathf.SmoothStep ((170 - 110) * 15, 0, Host.step * 10), gm.storym.scrollSpeed, 2);
	}

	[Fact]
	public void HsbConvertsEachHueSectorBothWays ()
	{
		// Each of the six hue sectors gets one fully saturated, fully bright colour, which must
		// convert back within four places. The hues of 330 and 90 degrees are checked as fractions
		// of a turn.
		foreach (Color c in new[] { new Color (1, 0.5f, 0), new Color (0.5f, 1, 0), new Color (0, 1, 0.5f), new Color (0, 0.5f, 1), new Color (0.5f, 0, 1), new Color (1, 0, 0.5f) }) {
			HSBColor hsb = HSBColor.FromColor (c);
			Assert.Equal ((1, 1), (hsb.s, hsb.b));
			Near (c, HSBColor.ToColor (hsb));
		}
		Assert.Equal (330 / 360f, HSBColor.FromColor (new Color (1, 0, 0.5f)).h, 4);
		Assert.Equal (90 / 360f, HSBColor.FromColor (new Color (0.5f, 1, 0)).h, 4);
	}

	[Fact]
	public void HsbOfBlackAndGreyHasNoHueAndHuesPastOneAreBlack ()
	{
		// Black and grey have no hue or saturation. A hue of 1.2 gives black, while exactly 1
		// gives red.
		HSBColor black = HSBColor.FromColor (new Color (0, 0, 0));
		HSBColor grey = HSBColor.FromColor (new Color (0.5f, 0.5f, 0.5f));
		Assert.Equal ((0, 0, 0), (black.h, black.s, black.b));
		Assert.Equal ((0, 0, 0.5f), (grey.h, grey.s, grey.b));
		Near (new Color (0.5f, 0.5f, 0.5f), grey.ToColor ());
		Near (new Color (0, 0, 0), new HSBColor (1.2f, 1, 1).ToColor ());
		Near (new Color (1, 0, 0), new HSBColor (1, 1, 1).ToColor ());
	}

	[Fact]
	public void HsbLerpTakesTheShortWayRoundAndWraps ()
	{
		// Hue lerp goes the short way round: 0.95 to 0.15 passes 1 and lands at 0.05, while 0.15
		// to 0.75 goes down through 0 to 0.95. Starting from zero brightness, the target's hue and
		// saturation are taken whole and only the brightness is halved.
		Assert.Equal (0.05f, HSBColor.Lerp (new HSBColor (0.95f, 1, 1), new HSBColor (0.15f, 1, 1), 0.5f).h, 4);
		Assert.Equal (0.95f, HSBColor.Lerp (new HSBColor (0.15f, 1, 1), new HSBColor (0.75f, 1, 1), 0.5f).h, 4);
		HSBColor fromBlack = HSBColor.Lerp (new HSBColor (0.2f, 1, 0), new HSBColor (0.6f, 0.5f, 1), 0.5f);
		Assert.Equal ((0.6f, 0.5f, 0.5f), (fromBlack.h, fromBlack.s, fromBlack.b));
	}

	/// <summary>
	/// Compares red, green and blue to four places and ignores alpha.
	/// </summary>
	static void Near (Color expected, Color actual)
	{
		Assert.Equal (expected.r, actual.r, 4);
		Assert.Equal (expected.g, actual.g, 4);
		Assert.Equal (expected.b, actual.b, 4);
	}
}
