/*
 * Holds the idle game's progress: exp, version, auto level and super uses, all saved to
 * PlayerPrefs on each change. Update adds auto-produced exp every autoTimeGap seconds, counts down
 * super mode, and spawns the monster after a random delay. addExp levels up the version when exp
 * reaches its threshold, and at the last version it shows the ending instead. loadData restores
 * the saved state and refreshes every UI element, while resetGame clears the saved state and
 * reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public static GameManager _instance;
	public UIManager uim;
	public InputManager im;
	public StoryPanel storym;
	public SoundManager sm;

    public int version;
    public int exp;

    [Header("Auto Power")]
    public float autoTimeGap = 5f;
    private float autoTimer;

    [Header("Super Power")]
	public float superDuration;
	private float superTimer;
	private bool superActive;

	private int superUseTime = 1;
    public int autoLevel;

	private bool sleepMode = true;

    [Header("Monster")]
    public monster mon;
	public Vector2 monsterShowTimeRange;
	private float monsterShowTime;
	private float monsterTimer;
	private bool monsterShowing;

    [Header("Prefab")]
    public GameObject addExpIcon;
    public GameObject add8ExpIcon;

	private bool gameFreeze;

    /// <summary>
    /// expMax[v] is the exp needed to leave version v. Its seven entries match the seven names, so
    /// version must stay within 0 to 6.
    /// </summary>
    readonly private int[] expMax= {400, 800, 1600, 3200, 6400, 12800, 25600};
    readonly private string[] versionName = {"豪無反應的伺服器", "北寒伺服器", "馬鈴薯伺服器", "移動的伺服器", "超級伺服器", "人腦伺服器", "超人工智慧伺服器"};

	void Awake ()
	{
		_instance = this;
	}

	void Start ()
	{
        hideMonster (false);
		// If firstPlay is missing or 0, the first story upgrade screen is shown; otherwise saved
		// progress is loaded.
		if (PlayerPrefs.GetInt ("firstPlay", 0) == 0) {
			storym.showUpgrade (0);
		} else {
			loadData ();
		}
	}
	
	void Update ()
	{
		if (gameFreeze)
			return;
		
		// auto exp addition
		if (autoTimer >= autoTimeGap) {
			// Subtracting the gap keeps any leftover time: with a gap of 5 and a timer of 5.02,
			// the next cycle starts at 0.02.
			autoTimer -= autoTimeGap;
			int e = autoProduce ();
			addExp (e, false);
			if (autoLevel > 0)
                uim.uiAddExpAuto.Play ("addExpAuto", 0, 0);
		} else {
			autoTimer += Time.deltaTime;
		}

		// super state check
		if (superActive) {
			if (superTimer > 0) {
				// This shows the whole seconds left minus one: with a timer of 3.4 the display
				// reads ceil(2.4) = 3.
				uim.updateSuperTextDuration ((int)Mathf.Ceil(superTimer - 1));
				superTimer -= Time.deltaTime;
			} else {
				activeSuper (false);
			}
		}

        // moster spawn check
        if (!monsterShowing) {
            // monsterTimer only advances while no monster is shown; hideMonster resets it and
            // draws a new delay.
            if (monsterTimer >= monsterShowTime) {
                mon.showOut (true);
                monsterShowing = true;
                uim.showMonster (true);
                sm.playUISound (4);
			} else {
				monsterTimer += Time.deltaTime;
			}
        }
    }

	public void hideMonster(bool playSound = true) {
		if (playSound)
			uim.showMonster (false);
		mon.showOut (false);
		monsterShowing = false;
		monsterTimer = 0;
		monsterShowTime = Random.Range (monsterShowTimeRange.x, monsterShowTimeRange.y);
	}

	public void setVersionCheat(int v) {
		version = v;
		lvlUpCheat ();
	}

	public void lvlUpCheat() {
		// Adds exactly the exp still missing for the current version, so the next level-up
		// triggers at once.
		addExp (expMax [version] - exp, false);
	}

	public void spawnBallCheat() {
		// Makes the next Update spawn the monster straight away.
		monsterTimer = monsterShowTime;
	}

	public void addExp(int e = 1, bool showIcon = true) {
		// fire text icon
		if (showIcon) {
			// Super mode multiplies only icon-showing gains by 8; auto production calls with
			// showIcon false and is never multiplied.
			if (superActive) {
				exp += e * 8;
				Instantiate (add8ExpIcon, character._instance.transform.position + new Vector3 (0, 0.2f), Quaternion.identity);
			} else {
				exp += e;
				Instantiate (addExpIcon, character._instance.transform.position + new Vector3 (0, 0.2f), Quaternion.identity);
			}
		} else
			exp += e;

        if (exp >= expMax [version]) {
			// Version 6 is the last one. Here the ending is shown and the method returns before
			// exp is saved or the UI is updated.
			if (version == 6) {
				sm.changeBgMusic (-1);
				storym.showEnding ();
				return;
			} else {
				// The post-increment subtracts the old version's threshold and then advances: at
				// version 0 with 450 exp, the result is 50 exp at version 1. Each call levels up
				// at most once.
				exp -= expMax [version++];

				uim.updateVersion (versionName [version]);
				character._instance.setVersion (version);
				uim.updateBg (version);
				PlayerPrefs.SetInt ("version", version);
            

				// story mode
				uim.uiDiaryPanel.updateBook (version);
				// loadData repeats this image change for any version of 5 or higher.
				if (version == 5)
					storym.changeImage ();
				sm.changeBgMusic (-1);
				storym.showUpgrade (version);
			}
        }
		PlayerPrefs.SetInt ("exp", exp);
		uim.updateExp (exp, expMax [version]);
    }

	public bool levelupAuto(bool free = false) {
        // The cost is computed before the free branch, but only the paid path deducts it.
        int requier = autoUpgradeRequirement(0);
		if (free) {
			autoLevel++;
			PlayerPrefs.SetInt ("exp", exp);
			PlayerPrefs.SetInt ("autoLevel", autoLevel);
			uim.updateAutoText (autoProduce ());
			uim.updateExp (exp, expMax [version]);
			uim.uiUpgradePanel.updateInfo (autoLevel, autoProduce (), autoProduce (1), autoUpgradeRequirement(0));
			return true;
		}
        if (exp >= requier)
        {
			exp -= requier;
			autoLevel++;
			PlayerPrefs.SetInt ("exp", exp);
			PlayerPrefs.SetInt ("autoLevel", autoLevel);
			uim.updateAutoText (autoProduce ());
			uim.updateExp(exp, expMax [version]);
			uim.uiUpgradePanel.updateInfo(autoLevel, autoProduce(), autoProduce(1), autoUpgradeRequirement(0));
			return true;
        }
		return false;
    }

	public int autoUpgradeRequirement(int offset = 0) {
        // The cost doubles each level, 40·2^level: level 0 costs 40 and level 2 costs 160.
        return 40 * (int)Mathf.Pow(2, autoLevel + offset);
    }

	public int autoProduce(int offset = 0) {
		if (autoLevel + offset == 0)
			return 0;
        // Production is 0 at level 0 and then 1, 2, 4 and so on; level 3 produces 2^(3-1) = 4.
        return (int)Mathf.Pow(2, autoLevel + offset - 1);
    }

	public void addSuperUseTime(int n = 1) {
		// Each call adds one use, then saves and displays the new count.
		superUseTime++;
		PlayerPrefs.SetInt ("superUseTime", superUseTime);
		uim.updateSuperText (superUseTime);
	}

	public void activeSuper(bool b) {
		if (b) {
			// Super mode only starts if a use remains and super is not already running; otherwise
			// the error UI sound plays.
			if (superUseTime > 0 && !superActive) {
				superActive = true;
				superUseTime--;
				superTimer = superDuration;
				PlayerPrefs.SetInt ("superUseTime", superUseTime);
				uim.updateSuperText (superUseTime);
				uim.updateSuperTextDuration ((int)Mathf.Ceil(superTimer - 1));
				uim.uiSuperTextDuration.gameObject.SetActive (true);
				sm.playEffectSound (1);
			} else {
				sm.playUISound (1);
			}
		} else {
			superActive = false;
			uim.uiSuperTextDuration.gameObject.SetActive(false);
		}
	}

	public void allFreeze(bool b) {
		character._instance.freezeIt (b);
		// gameFreeze halts all of Update: auto exp, the super countdown and monster spawning.
		gameFreeze = b;
		im.allowTouch = !b;
	}

	public void loadData() {
		// The defaults apply when a key is missing: camera follow off, and sound, music and sleep
		// mode on.
		Camera.main.GetComponent<CameraControl> ().setFollow (PlayerPrefs.GetInt ("cameraFollow", 0) == 1);
		sm.setPlaySound (PlayerPrefs.GetInt ("playSound", 1) == 1);
		sm.setPlayMusic (PlayerPrefs.GetInt ("playMusic", 1) == 1);
		setSleepMode (PlayerPrefs.GetInt ("sleepMode", 1) == 1);
		version = PlayerPrefs.GetInt ("version", 0);
		exp = PlayerPrefs.GetInt ("exp", 0);
		autoLevel = PlayerPrefs.GetInt ("autoLevel", 0);
		superUseTime = PlayerPrefs.GetInt ("superUseTime", 1);

		// update all UI
		uim.updateExp (exp, expMax [version]);
		uim.updateAutoText (autoProduce ());
		uim.updateSuperText (superUseTime);
		uim.updateVersion (versionName [version]);
		uim.updateBg (version);
		character._instance.setVersion (version);
		if (version >= 5)
			storym.changeImage ();
		sm.changeBgMusic (version);
		uim.uiDiaryPanel.updateBook(version);
		uim.uiUpgradePanel.updateInfo(autoLevel, autoProduce(), autoProduce(1), autoUpgradeRequirement(0));
	}

	public void resetData() {
		PlayerPrefs.SetInt ("superUseTime", 1);
		PlayerPrefs.SetInt ("version", 0);
		PlayerPrefs.SetInt ("exp", 0);
		PlayerPrefs.SetInt ("autoLevel", 0);
		PlayerPrefs.SetInt ("firstPlay", 0);
	}

	public void resetGame(bool gameEnd = false) {
		resetData ();
		// After a finished game the player restarts with 5 super uses; firstPlay is reset to 0, so
		// the opening story plays again.
		if (gameEnd)
			PlayerPrefs.SetInt ("superUseTime", 5);
		AdMobRequest._instance.hideBanner ();
		SceneManager.LoadScene (0);
	}

	public void triggerSleepMode() {
		setSleepMode (!sleepMode);
	}

	private void setSleepMode(bool b) {
		sleepMode = b;
		PlayerPrefs.SetInt ("sleepMode", b ? 1 : 0);
		// When sleep mode is on, the system's screen timeout applies; when it is off, the screen
		// is kept awake.
		Screen.sleepTimeout = b ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
		uim.uiSettingPanel.updateSleepMode (b);
	}
}
