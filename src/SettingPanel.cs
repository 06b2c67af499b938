/*
 * Fades the settings panel in and out through its Animator, shows a cover while open, and turns
 * off InputManager tap actions for that time. A confirm form, while shown, blocks opening or
 * closing. It also sets three labels from boolean settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour {
    public Text musicTrigger;
    public Text soundTrigger;
    public Text sleepTrigger;
    public GameObject cover;
    public GameObject confirmFrom;
    public bool confirmActive = false;
    private Animator ani;
    private void Awake() {
        ani = GetComponent<Animator>();
    }
    void Start () {
	
	}
	
	void Update () {
	}
    public void showConfirm(bool show) {
        // The cheat counter is reset whenever the confirm form is shown or hidden.
        GetComponent<cheat>().resetCounter();
        confirmFrom.SetActive(show);
        confirmActive = show;
    }
    public void showIt(bool show) {
        if(confirmActive) {
            return;
        }
        // Taps in the game stay off exactly while the panel is shown.
        GameManager._instance.im.allowTouch = !show;
        if (show) {
            cover.SetActive(true);
            ani.Play("fadein");
        } else {
            cover.SetActive(false);
            ani.Play("fadeout");
            GetComponent<cheat>().showCheatPanel(false);
        }
    }
    public void setMusicUI(bool b) {
        musicTrigger.text = b ? "開" : "關";
    }
    public void setSoundUI(bool b) {
        soundTrigger.text = b ? "開" : "關";
    }
    public void updateSleepMode(bool b) {
        sleepTrigger.text = b ? "根據手機設定" : "永不休眠";
        // The two sleep labels get different font sizes, 30 and 34.
        sleepTrigger.fontSize = b ? 30 : 34;
    }
}
