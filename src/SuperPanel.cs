/*
 * Fades a dim cover in and out behind an animated menu window and blocks touches on the game while
 * the panel is open. showPanel starts a fade and flags the panel as opened, and Update advances
 * the alpha each frame until the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperPanel : MonoBehaviour
{
    public RawImage cover;
    public Animator meunAni;

    /// <summary>
    /// 0 idle, 1 fading out, 2 fading in.
    /// </summary>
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
        // flag; at 1.5 per second the cover reaches 100/255 alpha in about a quarter second.
        if (state == 0 && (AdMobRequest._instance.ableToCall || show))
        {
            GameManager._instance.mon.panelOpened = show;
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
}
