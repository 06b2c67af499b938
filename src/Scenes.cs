/*
 * Builds the game's two scenes in code, as methods in an array indexed by scene number, which Host
 * passes to Player.Boot. Each method creates objects, adds components, sets their fields and wires
 * button listeners. The helpers at the end make UI objects under a parent, active or not, and load
 * sprites and clips by name from Resources. Objects are created before anything refers to them, so
 * listeners that need the GameManager or the ad component are added at the end of game, once those
 * exist.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The build list in code: scene 0 is the splash and scene 1 the game. Each builds the objects,
/// inspector values, children and button listeners that its scene file would hold.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The array order is the scene order: build[0] is splash and build[1] is game, so reordering
	/// it changes which scene loads first.
	/// </summary>
	public static readonly System.Action[] build = { splash, game };

	static void splash ()
	{
		new GameObject ("PreLoad").AddComponent<PreLoad> ();
		// With a null parent the music object stays at the root, with a RectTransform as its
		// transform.
		AudioSource music = make ("bgMusic", null).AddComponent<AudioSource> ();
		music.volume = 0.1f;
		music.clip = Resources.Load ("music/m1") as AudioClip;
		music.Play ();
		BgMusic bgMusic = music.gameObject.AddComponent<BgMusic> ();
		// Clicking the music object calls toggleMusic on the BgMusic just added; the listener is
		// bound to that instance, so it must exist first.
		music.gameObject.AddComponent<Button> ().onClick.AddListener (bgMusic.toggleMusic);
	}

	static void game ()
	{
		GameObject cam = new GameObject ("Main Camera");
		// The MainCamera tag is what lets Camera.main, and through it Host.Look, find this camera.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3 (0, 0, -10);
		// An orthographic size of 2 shows 4 world units from bottom to top, so on a
		// 1280-pixel-high screen one unit is 320 pixels.
		cam.AddComponent<Camera> ().orthographicSize = 2;
		CameraControl cameraControl = cam.AddComponent<CameraControl> ();
		// The background renderer starts without a sprite; it gets the first background once
		// UIManager's list is loaded below.
		SpriteRenderer bg = new GameObject ("background").AddComponent<SpriteRenderer> ();

		GameObject body = new GameObject ("character");
		body.AddComponent<SpriteRenderer> ().sprite = sprite ("character");
		body.AddComponent<Animator> ();
		character chara = body.AddComponent<character> ();
		chara.moveSpeed = 0.3f;
		chara.waitTime = 3;
		chara.waitTimeOffset = 1;
		chara.zoneCenter = new Vector2 (0, -0.3f);
		chara.zoneLength = new Vector2 (1.4f, 0.6f);
		// The inner make runs first: state becomes a child of character, and stateText, which
		// holds the TextMesh, a child of state.
		make ("stateText", make ("state", body.transform).transform).AddComponent<TextMesh> ();

		GameObject monsterObject = new GameObject ("monster");
		monsterObject.tag = "Monster";
		// The clickable box, 0.4 by 0.4 world units, sits on the monster root, while its picture
		// and animator live on the child monsterSprite.
		monsterObject.AddComponent<BoxCollider2D> ().size = new Vector2 (0.4f, 0.4f);
		GameObject monsterSprite = make ("monsterSprite", monsterObject.transform);
		monsterSprite.AddComponent<Animator> ();
		monsterSprite.AddComponent<SpriteRenderer> ().sprite = sprite ("monster");
		monster mon = monsterObject.AddComponent<monster> ();
		mon.moveSpeed = 0.4f;
		mon.waitTime = 2;
		mon.waitTimeOffset = 1;
		mon.zoneCenter = new Vector2 (0, -0.6f);
		mon.zoneLength = new Vector2 (1.6f, 0.6f);
		mon.existTime = 20;

		GameObject sound = new GameObject ("SoundManager");
		// The SoundManager object holds two audio sources: one on itself at volume 0.75 and one on
		// the child named effect.
		sound.AddComponent<AudioSource> ().volume = 0.75f;
		make ("effect", sound.transform).AddComponent<AudioSource> ();
		SoundManager sm = sound.AddComponent<SoundManager> ();
		// Each clip is loaded from sound/NAME; a missing file leaves that field null.
		sm.upgradefx = clip ("upgrade");
		sm.upgradefinishfx = clip ("upgradeFinish");
		sm.uiclickfx = clip ("click");
		sm.uifailfx = clip ("fail");
		sm.uidaifx = clip ("dia");
		sm.uiotherfx = clip ("other");
		sm.uinotiflcationfx = clip ("notification");
		sm.autofx = clip ("auto");
		sm.superfx = clip ("super");
		sm.typeSound = clip ("type");
		sm.enterSound = clip ("enter");
		// Kept in im and handed to GameManager further down.
		InputManager im = new GameObject ("InputManager").AddComponent<InputManager> ();

		// Every UI object of the scene is made under this root; UIManager is added to it only
		// after all panels exist.
		Transform canvas = make ("Canvas", null).transform;
		GameObject exp = make ("exp", canvas);
		make ("expBar", exp.transform);
		text ("expText", exp.transform);
		text ("versionText", exp.transform);
		Text autoText = text ("autoText", canvas);
		Text superText = text ("superText", canvas);
		Text superDuration = text ("superDuration", canvas);
		// The super countdown text starts hidden.
		superDuration.gameObject.SetActive (false);
		Animator addExpAuto = make ("addExpAuto", canvas).AddComponent<Animator> ();
		GameObject notify = make ("notify", canvas);
		notify.AddComponent<Image> ().enabled = false;
		Animator notifyAni = notify.AddComponent<Animator> ();
		// The animator calls ashow at the start of Notify_in and bhide half a second into
		// Notify_out, on the components of notify itself, which is why showandhide is added to the
		// same object.
		notifyAni.AddEvent ("Notify_in", 0, "ashow");
		notifyAni.AddEvent ("Notify_out", 0.5f, "bhide");
		notify.AddComponent<showandhide> ();

		UpgradePanel upgrade = make ("upgradePanel", canvas).AddComponent<UpgradePanel> ();
		upgrade.cover = cover ("upgradeCover", upgrade.transform);
		// Cover and menu both start inactive, so the panel shows nothing until it is opened.
		upgrade.meunAni = menu ("upgradeMenu", upgrade.transform);
		upgrade.description = text ("description", upgrade.meunAni.transform);
		// The label is "" rather than null so the button still gets a Text child, which the next
		// line reads as child 0.
		upgrade.leftButton = button ("upgradePay", upgrade.meunAni.transform, () => upgrade.upgradeAuto (false), "").gameObject;
		upgrade.leftButtonText = upgrade.leftButton.transform.GetChild (0).GetComponent<Text> ();
		// The video button has no listener yet; it is linked to the ad component near the end,
		// once that exists.
		upgrade.rightButton = button ("upgradeVideo", upgrade.meunAni.transform, null, "觀看影片").gameObject;
		button ("upgradeClose", upgrade.meunAni.transform, () => upgrade.showPanel (false));

		SuperPanel super = make ("superPanel", canvas).AddComponent<SuperPanel> ();
		super.cover = cover ("superCover", super.transform);
		super.meunAni = menu ("superMenu", super.transform);
		Button superVideo = button ("superVideo", super.meunAni.transform, null, "觀看影片");
		button ("superClose", super.meunAni.transform, () => super.showPanel (false));

		DiaryPanel diary = make ("diaryPanel", canvas).AddComponent<DiaryPanel> ();
		// The diary's controls are all children of its inactive cover, so they appear and hide
		// together.
		diary.cover = make ("diaryCover", diary.transform, false);
		diary.leftButton = button ("diaryLeft", diary.cover.transform, diary.left).gameObject;
		diary.rightButton = button ("diaryRight", diary.cover.transform, diary.right).gameObject;
		button ("diaryClose", diary.cover.transform, () => diary.showIt (false));
		diary.pages = make ("pages", diary.transform, false).GetComponent<RectTransform> ();
		// Makes seven page texts, page0 to page6, labelled 1 to 7.
		for (int i = 0; i < 7; i++)
			text ("page" + i, diary.pages, "日誌 " + (i + 1));

		SettingPanel setting = make ("settingPanel", canvas).AddComponent<SettingPanel> ();
		setting.gameObject.AddComponent<Animator> ();
		cheat cheats = setting.gameObject.AddComponent<cheat> ();
		setting.cover = make ("settingCover", setting.transform, false);
		Transform settingCover = setting.cover.transform;
		// The music and sound buttons call the sound manager directly; the panel only keeps their
		// label texts, child 0 of each.
		setting.musicTrigger = button ("music", settingCover, sm.setTriggerMusic, "").transform.GetChild (0).GetComponent<Text> ();
		setting.soundTrigger = button ("sound", settingCover, sm.setTriggerSound, "").transform.GetChild (0).GetComponent<Text> ();
		// The sleep button gets its listener later, once GameManager exists.
		Button sleep = button ("sleep", settingCover, null, "");
		setting.sleepTrigger = sleep.transform.GetChild (0).GetComponent<Text> ();
		button ("reset", settingCover, () => setting.showConfirm (true));
		button ("settingClose", settingCover, () => setting.showIt (false));
		button ("cheat", settingCover, cheats.count);
		Button fanPage = button ("fanPage", settingCover, null, "粉絲專頁");
		// The rainbow script goes on the fan page label, and its fanPage method is added as a
		// second click listener.
		textRainbow rainbow = fanPage.transform.GetChild (0).gameObject.AddComponent<textRainbow> ();
		fanPage.onClick.AddListener (rainbow.fanPage);
		GameObject outline = make ("fanPageOutline", fanPage.transform);
		outline.AddComponent<RawImage> ();
		outline.AddComponent<textRainbow> ().isText = false;
		// The reset confirm box starts inactive under the settings cover; its yes button is wired
		// to GameManager.resetGame later.
		setting.confirmFrom = make ("confirm", settingCover, false);
		button ("resetNo", setting.confirmFrom.transform, () => setting.showConfirm (false));
		GameObject resetYes = button ("resetYes", setting.confirmFrom.transform, null).gameObject;
		// The cheat panel's buttons are added at the end, when GameManager's cheat methods can be
		// bound.
		cheats.cheatPanel = make ("cheatPanel", settingCover, false);

		StoryPanel story = make ("storyPanel", canvas).AddComponent<StoryPanel> ();
		story.canMove = make ("storyContent", story.transform).GetComponent<RectTransform> ();
		story.blackbg = make ("blackBg", story.transform).AddComponent<RawImage> ();
		story.blackbg.enabled = false;
		story.image = make ("storyImage", story.canMove, false);
		make ("computer", story.image.transform).AddComponent<Image> ().sprite = sprite ("computer");
		make ("prologueImage", story.image.transform).AddComponent<Image> ().sprite = sprite ("prologue");
		story.image2 = sprite ("computer2");
		story.textUI = text ("storyText", story.canMove);
		story.textUI.gameObject.SetActive (false);
		text ("storyTime", story.textUI.transform).enabled = false;
		story.buttonUI = button ("next", story.transform, story.buttonRespon, "下一頁").gameObject;
		story.buttonUI.SetActive (false);
		story.whiteLight = make ("whiteLight", story.transform).AddComponent<RawImage> ();
		story.whiteLight.enabled = false;
		story.ynbuttonUI = make ("yesNo", story.transform, false);
		button ("yes", story.ynbuttonUI.transform, () => story.endingButton (true), "Y");
		button ("no", story.ynbuttonUI.transform, () => story.endingButton (false), "N");
		story.thanksUI = make ("thanks", story.transform, false);
		// The thanks block starts 2500 units up.
		story.thanksUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 2500);
		string[] credits = { "製作：維修小組", "程式：值班工程師", "美術：值班工程師", "謝謝你的遊玩" };
		for (int i = 0; i < credits.Length; i++)
			text ("thanks" + i, story.thanksUI.transform, credits [i]);
		// Children keep the loop's order, so child 3 is the last credit line; its colour is made
		// fully transparent.
		story.thanksUI.transform.GetChild (3).GetComponent<Text> ().color = new Color (1, 1, 1, 0);
		story.easterEggUI = make ("easterEgg", story.transform, false);
		text ("easterEggText", story.easterEggUI.transform);
		// mask0 and mask1 both start inactive.
		story.Mask = new GameObject[] { make ("mask0", story.transform, false), make ("mask1", story.transform, false) };
		story.drapDownUI = make ("dragHint", story.transform, false);

		UIManager uim = canvas.gameObject.AddComponent<UIManager> ();
		uim.uiUpgradePanel = upgrade;
		uim.uiSuperPanel = super;
		uim.uiSettingPanel = setting;
		uim.uiDiaryPanel = diary;
		uim.uiStoryPanel = story;
		uim.uiNotify = notifyAni;
		uim.uiExp = exp;
		uim.uiAutoText = autoText;
		uim.uiSuperText = superText;
		uim.uiSuperTextDuration = superDuration;
		uim.bg = bg;
		// The order is the upgrade panel's video button, then the super panel's.
		uim.videoButton = new Button[] { upgrade.rightButton.GetComponent<Button> (), superVideo };
		uim.uiAddExpAuto = addExpAuto;
		uim.background = new Sprite[7];
		for (int i = 0; i < 7; i++)
			uim.background [i] = Resources.Load ("bg/background_0" + (i + 1), typeof(Sprite)) as Sprite;
		bg.sprite = uim.background [0];
		// Index 0 is the follow-off icon and index 1 the follow-on icon.
		uim.cameraFollowIcon = new Sprite[] { sprite ("followOff"), sprite ("followOn") };

		GameObject managers = new GameObject ("GameManager");
		GameManager gm = managers.AddComponent<GameManager> ();
		// GameManager and AdMobRequest share one object.
		AdMobRequest ads = managers.AddComponent<AdMobRequest> ();
		gm.uim = uim;
		gm.im = im;
		gm.storym = story;
		gm.sm = sm;
		gm.superDuration = 10;
		gm.mon = mon;
		gm.monsterShowTimeRange = new Vector2 (30, 60);
		// Both icons are inactive templates built by icon below.
		gm.addExpIcon = icon ("addExpIcon");
		gm.add8ExpIcon = icon ("add8ExpIcon");

		button ("upgrade", canvas, () => upgrade.showPanel (true));
		button ("super", canvas, () => gm.activeSuper (true));
		button ("diary", canvas, () => diary.showIt (true));
		button ("setting", canvas, () => setting.showIt (true));
		// The camera-follow button calls CameraControl.tiggerFollow, and UIManager keeps the Image
		// added to that button.
		uim.uiCameraFollowButton = button ("cameraFollow", canvas, cameraControl.tiggerFollow).gameObject.AddComponent<Image> ();
		upgrade.rightButton.GetComponent<Button> ().onClick.AddListener (ads.ShowRewardBasedVideo);
		superVideo.onClick.AddListener (ads.ShowRewardBaseVideoSuper);
		// The prologue button sits under the diary cover but calls the story panel's showStory.
		button ("prologue", diary.cover.transform, story.showStory);
		sleep.onClick.AddListener (gm.triggerSleepMode);
		resetYes.GetComponent<Button> ().onClick.AddListener (() => gm.resetGame ());
		for (int i = 0; i < 7; i++) {
			// v is copied on each pass because the lambdas would otherwise all share i and, run
			// after the loop, every button would call setVersionCheat(7); with the copy, version3
			// calls setVersionCheat(3).
			int v = i;
			button ("version" + i, cheats.cheatPanel.transform, () => gm.setVersionCheat (v));
		}
		button ("levelUp", cheats.cheatPanel.transform, gm.lvlUpCheat);
		button ("spawnMonster", cheats.cheatPanel.transform, gm.spawnBallCheat);
	}

	/// <summary>
	/// A UI object (with a RectTransform) under parent.
	/// </summary>
	static GameObject make (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject (name);
		// Adding a RectTransform makes it the object's transform, so SetParent attaches that; a
		// null parent leaves the object at the root.
		go.AddComponent<RectTransform> ().SetParent (parent);
		// Objects made inactive here stay hidden until their owner activates them.
		go.SetActive (active);
		return go;
	}

	static Text text (string name, Transform parent, string s = "")
	{
		// With no text given the label is empty.
		Text t = make (name, parent).AddComponent<Text> ();
		t.text = s;
		return t;
	}

	/// <summary>
	/// A button calling call; with a label, its child 0 is a Text named name + "Text".
	/// </summary>
	static Button button (string name, Transform parent, UnityAction call, string label = null)
	{
		Button b = make (name, parent).AddComponent<Button> ();
		// A null call adds no listener, for buttons that are wired later.
		if (call != null)
			b.onClick.AddListener (call);
		// Only a null label skips the child; an empty label still makes a Text child, which
		// callers read with GetChild(0).
		if (label != null)
			text (name + "Text", b.transform, label);
		return b;
	}

	static RawImage cover (string name, Transform parent)
	{
		RawImage r = make (name, parent, false).AddComponent<RawImage> ();
		// Black with alpha 0: the cover exists but is not seen.
		r.color = new Color (0, 0, 0, 0);
		return r;
	}

	static Animator menu (string name, Transform parent)
	{
		// Returns the Animator of a new inactive object, used as a panel's menu.
		return make (name, parent, false).AddComponent<Animator> ();
	}

	/// <summary>
	/// The +1 or +8 prefab: an inactive object whose clip destroys it at its end.
	/// </summary>
	static GameObject icon (string name)
	{
		GameObject go = new GameObject (name);
		Animator ani = go.AddComponent<Animator> ();
		// The state played has the same name as the object.
		ani.Play (name);
		// At 0.8 s into that state the animator calls DestroyIt on the object's components, hence
		// DestroySelf on the same object.
		ani.AddEvent (name, 0.8f, "DestroyIt");
		go.AddComponent<DestroySelf> ();
		// Left inactive, the template itself does not run.
		go.SetActive (false);
		return go;
	}

	static Sprite sprite (string name)
	{
		// Asking for typeof(Sprite) gives null when the file is missing or not a sprite, and the
		// as cast keeps that null.
		return Resources.Load ("sprite/" + name, typeof(Sprite)) as Sprite;
	}

	static AudioClip clip (string name)
	{
		// An untyped load; as gives null when the file is missing or is not an AudioClip.
		return Resources.Load ("sound/" + name) as AudioClip;
	}
}
