/*
 * Singleton hub the rest of the game calls to refresh on-screen widgets: the experience bar and
 * version label, the auto and overload texts, the background sprite, video button states, the
 * notification animation and the camera follow icon. It also holds references to the game's
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager _instance;

    public UpgradePanel uiUpgradePanel;
    public SuperPanel uiSuperPanel;
    public SettingPanel uiSettingPanel;
    public DiaryPanel uiDiaryPanel;
    public StoryPanel uiStoryPanel;
    public Image uiCameraFollowButton;
    public Animator uiNotify;
    public GameObject uiExp;
    public Text uiAutoText;
    public Text uiSuperText;
    public Text uiSuperTextDuration;
    public SpriteRenderer bg;
    public Button[] videoButton;
    public Animator uiAddExpAuto;

    public Sprite[] background;
    public Sprite[] cameraFollowIcon;
    // Use this for initialization
    void Awake()
    {
        // Set in Awake so other scripts can reach it through _instance from their Start.
        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void updateExp(float n, float max)
    {
        // The fill width scales to 512 at full: n 30 of max 120 gives 128, and the label floors n.
        uiExp.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(n / max * 512, 512);
        uiExp.transform.GetChild(1).GetComponent<Text>().text = Mathf.Floor(n) + "/" + max;
    }
    public void updateVersion(string s)
    {
        uiExp.transform.GetChild(2).GetComponent<Text>().text = s;
    }
    public void updateAutoText(int x)
    {
        uiAutoText.text = "每5秒自動增加\n" + x + "點維修";
    }
    public void updateSuperText(int x)
    {
        uiSuperText.text = "維修力提高至8倍\n充能: " + x;
    }
    public void updateSuperTextDuration(int x)
    {
        uiSuperTextDuration.text = "超載中 " + x + "秒";
    }
    public void updateBg(int index)
    {
        // Sprites load by one-based name from a Resources folder: index 0 loads background_01,
        // while index 9 gives background_010.
        bg.sprite = Resources.Load("bg/background_0" + (index + 1), typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// type indexes videoButton; a ready video enables the button, otherwise it is disabled with a
    /// loading label.
    /// </summary>
    public void videoReady(bool b, int type)
    {
        if (b)
        {
            videoButton[type].interactable = true;
            videoButton[type].transform.GetChild(0).GetComponent<Text>().text = "觀看影片";
        }
        else
        {
            videoButton[type].interactable = false;
            videoButton[type].transform.GetChild(0).GetComponent<Text>().text = "影片載入中";
        }
    }
    public void showMonster(bool show)
    {
        if (show)
        {
            uiNotify.Play("Notify_in");
        }
        else
        {
            uiNotify.Play("Notify_out");
        }
    }
    public void updateCameraFollow(bool b)
    {
        uiCameraFollowButton.sprite = cameraFollowIcon[b ? 1 : 0];
    }
}
