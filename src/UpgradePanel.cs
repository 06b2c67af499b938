/*
 * Upgrade dialog with the same fade-in cover and animated window as the super panel, plus the
 * auto-repair level text and purchase button. GameManager supplies the numbers through updateInfo,
 * and upgradeAuto asks GameManager to level up, closing the dialog on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    public RawImage cover;
    public Animator meunAni;
    public Text description;
    public Text leftButtonText;
    public GameObject leftButton;
    public GameObject rightButton;
    int state;
    Color color;

    // Use this for initialization
    void Start()
    {
        color = cover.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 1)
        {
            color.a -= Time.deltaTime * 1.5f;
            if (color.a <= 0)
            {
                state = 0;
                color.a = 0;
                cover.gameObject.SetActive(false);
                meunAni.gameObject.SetActive(false);
            }
            cover.color = color;
        }
        else if (state == 2)
        {
            color.a += Time.deltaTime * 1.5f;
            if (color.a >= 100.0f / 255.0f)
            {
                state = 0;
                color.a = 100.0f / 255.0f;
            }
            cover.color = color;
        }
    }
    public void showPanel(bool show)
    {
        // Requests during a fade are dropped, and closing also waits for AdMobRequest's ableToCall
        // flag; unlike the super panel, no opened flag is set on the monster.
        if (state == 0 && (AdMobRequest._instance.ableToCall || show))
        {
            GameManager._instance.im.allowTouch = !show;

            if (show)
            {
                cover.gameObject.SetActive(true);
                meunAni.gameObject.SetActive(true);
                state = 2;
                color.a = 0;
            }
            else
            {
                color.a = 100f / 255;
                state = 1;
                meunAni.Play("windowLeave");
            }
            cover.color = color;
        }
    }
    public void upgradeAuto(bool free = false)
    {
        // Nothing happens while ableToCall is false; a failed level-up plays the UI sound instead
        // of closing, and a free upgrade closes without the effect sound.
        if (!AdMobRequest._instance.ableToCall) return;
        if (GameManager._instance.levelupAuto(free))
        {
            showPanel(false);
            if (!free)
            {
                GameManager._instance.sm.playEffectSound(0);
            }
        }
        else
        {
            GameManager._instance.sm.playUISound(1);
        }
    }

    /// <summary>
    /// Levels above 7 hide both buttons as maxed; level 7 shows "Max" as the next level, and level
    /// 3 shows "3→4" with the cost on the left button.
    /// </summary>
    public void updateInfo(int lvl, int produce, int nextProduce, int requir)
    {
        if (lvl > 7)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            description.text = "等級 Max\n增加力 " + produce + "\n(等級已滿)";
        }
        else
        {
            string next = "";
            if (lvl + 1 > 7)
            {
                next = "Max";
            }
            else
            {
                next = (lvl + 1).ToString();
            }

            description.text = "等級 " + lvl + "→" + next + "\n增加力 " + produce + "→" + nextProduce;
            leftButtonText.text = requir + "維修";
        }
    }
}
