/*
 * Drives the game through whole scenarios the way a player would. Each test starts from the splash
 * or from the shared Play helper, then advances time, taps, drags and presses buttons by name, and
 * checks the texts, objects, sounds and saved preferences that result. Printed lines such as
 * scene, sound, music, ad and url entries are read back through Printed, which also empties the
 * buffer, so a test calls it once beforehand to discard earlier output before the step it checks.
 * Find looks only among active objects, so a null result means the object is hidden or gone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each through the game's own scenes, driven by taps, presses and time.
/// </summary>
public class Jobs : GameTest
{
	[Fact]
	public void SplashHoldsFourSecondsThenLoadsTheGame ()
	{
		Host.Start (null);
		// The splash is expected to hold four seconds: Player.Load prints the scene index as it
		// loads, so scene 1 must be absent at 3.9 s and present by 4.1 s.
		Host.Wait (3.9f);
		Assert.DoesNotContain ("scene: 1", Printed ());
		Host.Wait (0.2f);
		Assert.Contains ("scene: 1", Printed ());
	}

	[Fact]
	public void FirstPlayShowsChapterZeroThenStartsPlay ()
	{
		Host.Start (null);
		// At 4.7 s the story image is up but its text is not yet. The text appears 0.6 s later,
		// and the first press of next is expected to fail until another 0.6 s has passed.
		Host.Wait (4.7f);
		Assert.NotNull (Find ("storyImage"));
		Assert.Null (Find ("storyText"));
		Host.Wait (0.6f);
		Assert.StartsWith ("[問卦]", Text ("storyText"));
		Assert.False (Host.Press ("next"));
		Host.Wait (0.6f);
		Assert.True (Host.Press ("next"));
		Host.Wait (0.3f);
		Assert.True (gm.storym.whiteLight.enabled);
		Host.Wait (1.5f);
		Assert.Contains ("repairman", Text ("storyText"));
		Assert.StartsWith ("11/05 09:31", Text ("storyTime"));
		Assert.NotNull (Find ("dragHint"));
		// After the drag the hint has gone and the story text sits above 200.
		Host.Drag (360, 300, 600);
		Assert.Null (Find ("dragHint"));
		Assert.True (gm.storym.textUI.rectTransform.anchoredPosition.y > 200);
		// Pressing next closes chapter 0, and play begins at 0 of 400 points with one charge.
		Host.Press ("next");
		Assert.Equal ("0/400", Text ("expText"));
		Assert.Equal ("豪無反應的伺服器", Text ("versionText"));
		Assert.Equal ("每5秒自動增加\n0點維修", Text ("autoText"));
		Assert.EndsWith ("充能: 1", Text ("superText"));
	}

	[Fact]
	public void TapOnEmptySpaceRepairsOnePoint ()
	{
		Play ();
		// The buffer is emptied first so that only the tap's sound is checked. The tap adds one
		// point and spawns an icon that is gone a second later.
		Printed ();
		Host.Tap ();
		Assert.Equal ("1/400", Text ("expText"));
		Assert.Contains ("sound: other at 0.15", Printed ());
		Assert.NotNull (Find ("addExpIcon(Clone)"));
		Host.Wait (1);
		Assert.Null (Find ("addExpIcon(Clone)"));
	}

	[Fact]
	public void PaidUpgradeNeedsFortyPoints ()
	{
		Play ();
		Host.Press ("upgrade");
		Host.Wait (0.5f);
		Printed ();
		// With no points, the pay button gives the fail sound and leaves the level at 0. With 45
		// points it succeeds and leaves 5, so the first level costs 40; the panel then quotes 80
		// for the next level.
		Host.Press ("upgradePay");
		Assert.Contains ("sound: fail", Printed ());
		Assert.Equal (0, gm.autoLevel);
		gm.addExp (45, false);
		Host.Press ("upgradePay");
		Assert.Contains ("sound: auto at 0.6", Printed ());
		Assert.Equal ("5/400", Text ("expText"));
		Assert.Equal ("每5秒自動增加\n1點維修", Text ("autoText"));
		Host.Wait (0.5f);
		// Half a second after paying, the upgrade menu has closed.
		Assert.Null (Find ("upgradeMenu"));
		Host.Press ("upgrade");
		Assert.Equal ("等級 1→2\n增加力 1→2", Text ("description"));
		Assert.Equal ("80維修", Text ("upgradePayText"));
	}

	[Fact]
	public void AutoRepairPaysEveryFiveSeconds ()
	{
		Play ();
		// levelupAuto(true) gives level 1 while the points stay at 0. The first point lands just
		// after 5 s, which is why 5.1 s is waited, and the second comes 5 s after that.
		gm.levelupAuto (true);
		Host.Wait (5.1f);
		Assert.Equal ("1/400", Text ("expText"));
		Host.Wait (5);
		Assert.Equal ("2/400", Text ("expText"));
	}

	[Fact]
	public void VideoUpgradeGivesAFreeLevel ()
	{
		Play ();
		Host.Press ("upgrade");
		Host.Wait (0.5f);
		// The video button grants the level for nothing: the points stay at 0, where the paid
		// button needed 40.
		Host.Press ("upgradeVideo");
		Assert.Contains ("ad: video watched", Printed ());
		Assert.Equal (1, gm.autoLevel);
		Assert.Equal ("0/400", Text ("expText"));
	}

	[Fact]
	public void MonsterAppearsWalksAndLeavesAndATapOpensTheSuperPanel ()
	{
		Play ();
		// After 29 s of play the monster is still parked at x -100. The notification sound is
		// awaited for up to 31 more seconds, and a tap on the monster's screen position opens the
		// super panel with its sound.
		Host.Wait (29);
		Assert.Equal (-100, gm.mon.transform.position.x);
		Until (() => Printed ().Contains ("sound: notification"), 31);
		Vector3 p = Camera.main.WorldToScreenPoint (gm.mon.transform.position);
		Host.Tap (p.x, p.y);
		Assert.NotNull (Find ("superMenu"));
		Assert.Contains ("sound: dia", Printed ());
		Host.Wait (0.5f);
		// Once the panel is closed, the monster walks on screen within 2 s; 40 s later it has left
		// for -100 again.
		Host.Press ("superClose");
		Host.Wait (2);
		Assert.InRange (gm.mon.transform.position.x, -1.5f, 1.5f);
		Host.Wait (40);
		Assert.Equal (-100, gm.mon.transform.position.x);
	}

	[Fact]
	public void SuperVideoGivesAChargeAndSendsTheMonsterAway ()
	{
		Play ();
		// spawnBallCheat brings the monster out at once. The video then raises the charges from 1
		// to 2, sends the monster back to -100, and the panel closes within 0.7 s.
		gm.spawnBallCheat ();
		Host.Wait (0.1f);
		gm.uim.uiSuperPanel.showPanel (true);
		Host.Wait (0.5f);
		Host.Press ("superVideo");
		Assert.EndsWith ("充能: 2", Text ("superText"));
		Assert.Equal (-100, gm.mon.transform.position.x);
		Host.Wait (0.7f);
		Assert.Null (Find ("superMenu"));
	}

	[Fact]
	public void SuperMultipliesTapsByEightUntilItEnds ()
	{
		Play ();
		// Using the charge starts a 9 s boost shown in the duration text and leaves no charges. A
		// tap during the boost gives 8 points and the 8 icon. After 10 s the duration text is gone
		// and a tap gives 1, for 8 + 1 = 9. Pressing super again with no charge gives the fail
		// sound.
		Host.Press ("super");
		Assert.Equal ("超載中 9秒", Text ("superDuration"));
		Assert.EndsWith ("充能: 0", Text ("superText"));
		Host.Tap ();
		Assert.Equal ("8/400", Text ("expText"));
		Assert.NotNull (Find ("add8ExpIcon(Clone)"));
		Host.Wait (10);
		Assert.Null (Find ("superDuration"));
		Host.Tap ();
		Assert.Equal ("9/400", Text ("expText"));
		Printed ();
		Host.Press ("super");
		Assert.Contains ("sound: fail", Printed ());
	}

	[Fact]
	public void StageUpChangesServerBackgroundClipDiaryStoryAndMusic ()
	{
		Play ();
		// 405 points pass the 400 needed, so the stage advances with 5 carried toward the next
		// 800. At the same call the server name, background, the character's Animator state and
		// diary page 1 all change. The stage's story follows about 1.3 s later, and its music
		// starts when that story closes.
		gm.addExp (405, false);
		Assert.Equal ("5/800", Text ("expText"));
		Assert.Equal ("北寒伺服器", Text ("versionText"));
		Assert.Equal ("background_02", gm.uim.bg.sprite.name);
		Assert.Equal ("character_idle_01", character._instance.GetComponent<Animator> ().state);
		Assert.True (gm.uim.uiDiaryPanel.pages.GetChild (1).gameObject.activeSelf);
		Host.Wait (1.3f);
		Assert.StartsWith ("[新聞]", Text ("storyText"));
		Printed ();
		CloseStory ();
		Assert.Contains ("music: m2", Printed ());
		// At version 4 the story image's first child shows a different computer sprite.
		gm.setVersionCheat (4);
		Assert.Equal ("computer2", gm.storym.image.transform.GetChild (0).GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void EndingTypesChoosesRollsCreditsAndResets ()
	{
		Play ();
		// Version 6 plays the ending: a restore percentage types up to 100, yes is pressed, and a
		// credits object brings its own music and fading lines before scene 0 loads again. The new
		// run repeats chapter 0 and ends it with five charges, where a first play has one.
		gm.setVersionCheat (6);
		Host.Wait (2.5f);
		Assert.Equal ("重建", Text ("storyText").Substring (0, 2));
		Until (() => Text ("storyText").Contains ("%"));
		Assert.Matches ("還原各看板資料…[0-9]+%$", Text ("storyText"));
		Until (() => Text ("storyText").EndsWith ("資料…100%"));
		Until (() => Host.Press ("yes"));
		Until (() => Text ("storyText").EndsWith ("進行中…"));
		Printed ();
		Until (() => Find ("thanks") != null);
		Assert.Contains ("music: m8", Printed ());
		Until (() => Find ("thanks3").GetComponent<Text> ().color.a == 1);
		Until (() => Printed ().Contains ("scene: 0"));
		Host.Wait (6.2f);
		Assert.StartsWith ("[問卦]", Text ("storyText"));
		CloseStory ();
		Assert.EndsWith ("充能: 5", Text ("superText"));
	}

	[Fact]
	public void DiaryPagesThroughTheStagesReached ()
	{
		Play ();
		// At version 1 the diary has pages 0 to 2. Left fails on page 0, two rights succeed and a
		// third fails. One step back left eases the strip to about -600 within a second, and
		// closing hides the pages.
		gm.setVersionCheat (1);
		CloseStory ();
		Host.Press ("diary");
		Assert.NotNull (Find ("page2"));
		Assert.Null (Find ("page3"));
		Assert.False (Host.Press ("diaryLeft"));
		Assert.True (Host.Press ("diaryRight") && Host.Press ("diaryRight"));
		Assert.False (Host.Press ("diaryRight"));
		Host.Press ("diaryLeft");
		Host.Wait (1);
		Assert.InRange (gm.uim.uiDiaryPanel.pages.anchoredPosition.x, -600, -580);
		Host.Press ("diaryClose");
		Assert.Null (Find ("page0"));
	}

	[Fact]
	public void SettingsToggleMusicSoundAndSleepAndSaveThem ()
	{
		Play ();
		Host.Press ("setting");
		Assert.Equal ("開", Text ("musicText"));
		// Turning music off mutes the music source, pressing sleep stops the screen from sleeping,
		// and the three saved settings sum to 0. With sound off the tap prints nothing, so the
		// whole output is the super line. Turning music on again restores the volume to 0.75.
		Host.Press ("music");
		Assert.Equal ("關", Text ("musicText"));
		Assert.Equal (0, gm.sm.GetComponent<AudioSource> ().volume);
		Host.Press ("sound");
		Host.Press ("sleep");
		Assert.Equal ("永不休眠", Text ("sleepText"));
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal (0, PlayerPrefs.GetInt ("playMusic") + PlayerPrefs.GetInt ("playSound") + PlayerPrefs.GetInt ("sleepMode"));
		Host.Press ("settingClose");
		Printed ();
		Host.Tap ();
		Host.Press ("super");
		Assert.Equal ("sound: super at 0.6\n", Printed ());
		Host.Press ("setting");
		Host.Press ("music");
		Assert.Equal (0.75f, gm.sm.GetComponent<AudioSource> ().volume);
	}

	[Fact]
	public void CameraFollowsTheCharacterAndIsSaved ()
	{
		Play ();
		// Following zooms the camera to size 1.5, keeps its x on the character clamped to ±0.28,
		// and saves 1. Turning it off puts the camera back at 0 0 -10 with size 2.
		Host.Press ("cameraFollow");
		Host.Wait (0.1f);
		Assert.Equal (1.5f, Camera.main.orthographicSize);
		Assert.Equal (Mathf.Clamp (character._instance.transform.position.x, -0.28f, 0.28f), Camera.main.transform.position.x);
		Assert.Equal ("followOn", gm.uim.uiCameraFollowButton.sprite.name);
		Assert.Equal (1, PlayerPrefs.GetInt ("cameraFollow"));
		Host.Press ("cameraFollow");
		Assert.Equal ("camera: 0 0 -10 size 2", Host.Look ().Split ('\n').First (l => l.StartsWith ("camera")));
		Assert.Equal ("followOff", gm.uim.uiCameraFollowButton.sprite.name);
	}

	[Fact]
	public void ResetAsksThenClearsProgressAndReturnsToTheSplash ()
	{
		Play ();
		Host.Tap ();
		Host.Press ("setting");
		Host.Press ("reset");
		// resetNo only closes the confirmation. resetYes removes the banner, brings back the
		// PreLoad object with exp and firstPlay cleared, and six seconds later chapter 0 plays
		// again.
		Assert.True (Host.Press ("resetNo"));
		Assert.Null (Find ("confirm"));
		Host.Press ("reset");
		Host.Press ("resetYes");
		Host.Wait (0.1f);
		Assert.Contains ("ad: banner removed", Printed ());
		Assert.NotNull (Find ("PreLoad"));
		Assert.Equal (0, PlayerPrefs.GetInt ("exp") + PlayerPrefs.GetInt ("firstPlay"));
		Host.Wait (6);
		Assert.StartsWith ("[問卦]", Text ("storyText"));
	}

	[Fact]
	public void CheatPanelOpensAtTheTwentiethPress ()
	{
		Play ();
		Host.Press ("setting");
		// Nineteen presses leave the cheat panel shut, so levelUp is not found; the twentieth
		// press opens it. levelUp moves to version 1 and version3 moves to version 4. The monster
		// from spawnMonster is on screen once the story closes.
		for (int i = 0; i < 19; i++)
			Host.Press ("cheat");
		Assert.False (Host.Press ("levelUp"));
		Host.Press ("cheat");
		Host.Press ("levelUp");
		Assert.Equal (1, gm.version);
		Host.Press ("version3");
		Assert.Equal (4, gm.version);
		Host.Press ("spawnMonster");
		CloseStory ();
		Host.Wait (0.1f);
		Assert.InRange (gm.mon.transform.position.x, -1.5f, 1.5f);
	}

	[Fact]
	public void ASecondRunResumesTheSavedGame ()
	{
		// GetTempFileName creates the file, so it is deleted here to make the first run start with
		// no saved prefs. The second Start reads the same file back, and 4.2 s clears the
		// four-second splash; the 401 points reappear as stage 1 with 1 of 800.
		string prefs = Path.GetTempFileName ();
		File.Delete (prefs);
		Play (prefs);
		gm.addExp (401, false);
		gm.levelupAuto (true);
		gm.addSuperUseTime ();
		Host.Press ("cameraFollow");
		Host.Press ("setting");
		Host.Press ("sound");
		Host.Start (prefs);
		Host.Wait (4.2f);
		Assert.Equal ("1/800", Text ("expText"));
		Assert.Equal ("北寒伺服器", Text ("versionText"));
		Assert.Equal (1, gm.autoLevel);
		Assert.EndsWith ("充能: 2", Text ("superText"));
		Assert.Equal (1.5f, Camera.main.orthographicSize);
		Host.Press ("setting");
		Assert.Equal ("關", Text ("soundText"));
		File.Delete (prefs);
	}

	[Fact]
	public void BannerShowsAtTheStartAndGoesOnReset ()
	{
		Play ();
		// The banner shows once play has started, and resetGame removes it.
		Assert.Contains ("ad: banner shown", Printed ());
		gm.resetGame ();
		Assert.Contains ("ad: banner removed", Printed ());
	}

	[Fact]
	public void FanPageOpensTheStudioPageAndTheRainbowShifts ()
	{
		Play ();
		Host.Press ("setting");
		// The fan page button prints its url, and both the text colour and the outline colour
		// change within 0.2 s.
		Host.Press ("fanPage");
		Assert.Contains ("url: https://", Printed ());
		Color text = Find ("fanPageText").GetComponent<Text> ().color, outline = Find ("fanPageOutline").GetComponent<RawImage> ().color;
		Host.Wait (0.2f);
		Assert.NotEqual (text, Find ("fanPageText").GetComponent<Text> ().color);
		Assert.NotEqual (outline, Find ("fanPageOutline").GetComponent<RawImage> ().color);
	}

	[Fact]
	public void PrologueTypesItsTwoLinesPageByPage ()
	{
		Play ();
		Host.Press ("diary");
		Host.Press ("prologue");
		// The prologue types its first line a few characters at a time. Next then clears the text,
		// the second line is shown whole once next returns, and a final next closes the story.
		Host.Wait (1.4f);
		Assert.StartsWith ("那一天", Text ("storyText"));
		Assert.True (Text ("storyText").Length < 10);
		Until (() => Host.Press ("next"));
		Assert.Equal ("", Text ("storyText"));
		Until (() => Find ("next") != null);
		Assert.Equal ("於是工程師與站長對伺服器展開了修理工作。", Text ("storyText"));
		Host.Press ("next");
		Assert.Null (Find ("storyText"));
	}

	[Fact]
	public void SplashMusicToggleFlipsVolumeAndSavesIt ()
	{
		Host.Start (null);
		// The splash music button saves volume 0; the default of 1 passed to GetFloat rules out a
		// missing key. A second press saves 0.1.
		Host.Press ("bgMusic");
		Assert.Equal (0, Find ("bgMusic").GetComponent<AudioSource> ().volume);
		Assert.Equal (0, PlayerPrefs.GetFloat ("volume", 1));
		Host.Press ("bgMusic");
		Assert.Equal (0.1f, PlayerPrefs.GetFloat ("volume"));
	}

	[Fact]
	public void MonsterNoticeShowsAndHides ()
	{
		Play ();
		// The monster notice image is enabled while the monster is out and is disabled within 0.6
		// s of hideMonster.
		gm.spawnBallCheat ();
		Host.Wait (0.1f);
		Image notice = Find ("notify").GetComponent<Image> ();
		Assert.True (notice.enabled);
		gm.hideMonster ();
		Host.Wait (0.6f);
		Assert.False (notice.enabled);
	}

	[Fact]
	public void CharacterWalksItsZoneAndStandsStillInAStory ()
	{
		Play ();
		// Over 5 s the character moves within ±0.7, but it stands still for 5 s once lvlUpCheat
		// starts a story.
		Vector3 start = character._instance.transform.position;
		Host.Wait (5);
		Vector3 p = character._instance.transform.position;
		Assert.NotEqual (start.x, p.x);
		Assert.InRange (p.x, -0.7f, 0.7f);
		gm.lvlUpCheat ();
		p = character._instance.transform.position;
		Host.Wait (5);
		Assert.Equal (p.x, character._instance.transform.position.x);
	}
}
