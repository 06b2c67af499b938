/*
 * Cycles a Text or RawImage color through the hue range each frame, sweeping hue from 0 to 1 and
 * back every two seconds. fanPage opens a fixed web page.
 */
using UnityEngine;
using UnityEngine.UI;

public class textRainbow : MonoBehaviour
{
    Text text;
    RawImage outline;
    public bool isText = true;
    // Use this for initialization
    void Start()
    {
        if (isText)
        {
            text = GetComponent<Text>();
        }
        else
        {
            outline = GetComponent<RawImage>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isText)
        {
            // Text uses saturation 0.7 and brightness 0.65, while the image uses a pale 0.15
            // saturation at full brightness.
            text.color = HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time, 1), 0.7f, 0.65f));
        }
        else
        {
            outline.color = HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time, 1), 0.15f, 1f));
        }

    }
    public void fanPage()
    {
        Application.OpenURL("https://www.facebook.com/SampleGameStudio/");
    }
}
