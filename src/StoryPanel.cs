/*
 * Runs full-screen narrative sequences as a per-frame state machine: a prologue, an upgrade screen
 * for each version, and an interactive ending. Each show method freezes the game, picks a page
 * array for targetText and sets mode flags, then Update dispatches on state to type text, wait for
 * the button, flash white or run the credits. buttonRespon advances pages or closes the panel and
 * restores game state, and endingButton swaps in one of two reply pages. While the input manager's
 * canMove flag is set, Update also scrolls long pages with inertia inside limits from findMaxY.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoryPanel : MonoBehaviour
{
    /// <summary>
    /// Update dispatches on these; none leaves the panel idle, and Update has no case for it.
    /// </summary>
    public enum State
    {
        none,
        showImage,
        showText,
        waitForRespon,
        whiteScreen,
        endScene,
        darkScreen,
    };
    State state;
    StoryLoader pttComment;

    /// <summary>
    /// Clock shared by every state; each transition resets it, and the white flash also uses it as
    /// overlay alpha.
    /// </summary>
    float timer;
    /// <summary>
    /// Number of characters of the current page already shown.
    /// </summary>
    int textLenght;
    /// <summary>
    /// Index into targetText of the current page; buttonRespon increments it.
    /// </summary>
    int textpage;
    string[] targetText;


    public RectTransform canMove;
    public RawImage blackbg;
    public GameObject image;
    public Sprite image2;
    public Text textUI;
    public GameObject buttonUI;
    public RawImage whiteLight;
    public GameObject ynbuttonUI;
    public GameObject thanksUI;
    public GameObject easterEggUI;
    public GameObject[] Mask;
    public GameObject drapDownUI;

    /// <summary>
    /// Mode flags set by the show methods: goWhite routes page turns through the white flash,
    /// showComputer marks the upgrade sequence, isEnding selects the Y/N buttons and typing
    /// effects, popUp enables character-by-character reveal, and final is set once an ending choice
    /// is made.
    /// </summary>
    bool goWhite;
    bool showComputer;
    bool isEnding;
    bool popUp;
    bool final;
    public float scrollSpeed;

    string[] story = {"那一天，人類終於回想起來。\n曾經一度被PTT伺服器當機所支配的恐懼。",
    "於是工程師與站長對伺服器展開了修理工作。"};
    List<string[]> versionText = new List<string[]>();

    string[] ending = { "重建 PTT_System_Project\n進行中…\n\n正在還原各看板資料…#\n\n正在還原會員資料…#\n\n正在備份中…0%\n\n指令衝突Human_Instrumentality_Project\n\n是否放棄備份並執行指令？Y/N\n\n>_" };
    string[] endingY = { "接收指令\n\n刪除PTT…#\n\nHuman_Instrumentality_Project 進行中…" };
    string[] endingN = { "拒絕指令\n\n正在備份中…#\n\nPTT_System_Project重建成功\n\n登入程序已預備好。" };

    string[] easterEgg = { "", "", "", "He's hidden in the shadow.", "They're still here ,Forever.", "Am I human?" };

    /// <summary>
    /// Direction of the white flash: +1 while fading in, -1 while fading out.
    /// </summary>
    float add = 1;
    /// <summary>
    /// Seconds per revealed character; showEnding raises it to 0.16.
    /// </summary>
    float popUpTime = 0.04f;

    string currentText = "";
    /// <summary>
    /// Percentage shown for a '#' marker in the ending; 100 means no count is running.
    /// </summary>
    float counting = 100;

    void Start()
    {
        pttComment = new StoryLoader();
    }
    void Update()
    {
        switch (state)
        {
            case State.showImage:
                updateShowImage();
                break;
            case State.showText:
                updateShowText();
                break;
            case State.waitForRespon:
                updateWaitForRespon();
                break;
            case State.whiteScreen:
                updateWhiteScreen();
                break;
            case State.endScene:
                updateEndScene();
                break;
            case State.darkScreen:
                updateDarkScreen();
                break;
        }

        // Remaining inertia is applied, SmoothStep decays scrollSpeed toward zero, and the text is
        // pulled at rate 5 toward the range 150 to findMaxY, so overscroll left by dragIt springs
        // back.
        if (GameManager._instance.im.canMove)
        {
            dragIt(scrollSpeed * Time.deltaTime, false);
            scrollSpeed = Mathf.SmoothStep(scrollSpeed, 0, Time.deltaTime * 10);

            float tx = Mathf.Clamp(textUI.rectTransform.anchoredPosition.y, 150, findMaxY());
            tx = Mathf.Lerp(textUI.rectTransform.anchoredPosition.y, tx, Time.deltaTime * 5);
            textUI.rectTransform.anchoredPosition = new Vector2(0, tx);
        }
    }
    /// <summary>
    /// Toggles the panel's widgets together and blocks touches on the game while shown; both masks
    /// are hidden either way, and which button set is toggled depends on whether the ending is
    /// running.
    /// </summary>
    public void show(bool b)
    {
        blackbg.enabled = b;
        image.SetActive(b);
        textUI.gameObject.SetActive(b);
        easterEggUI.SetActive(b);
        Mask[0].SetActive(false);
        Mask[1].SetActive(false);
        drapDownUI.SetActive(b);
        if (isEnding)
        {
            ynbuttonUI.SetActive(b);
        }
        else
        {
            buttonUI.SetActive(b);
        }
        GameManager._instance.im.allowTouch = !b;
    }
    /// <summary>
    /// Prologue mode: fixed story pages typed out with popUp, no white flash, and the second image
    /// child visible.
    /// </summary>
    public void showStory()
    {
        canMove.anchoredPosition = Vector2.zero;
        GameManager._instance.allFreeze(true);
        blackbg.enabled = true;
        image.transform.GetChild(0).gameObject.SetActive(false);
        image.transform.GetChild(1).gameObject.SetActive(true);
        targetText = story;
        state = State.showImage;
        timer = 0;
        goWhite = false;
        showComputer = false;
        isEnding = false;
        popUp = true;
        textUI.rectTransform.anchoredPosition = new Vector2(0, -56);
    }
    /// <summary>
    /// Upgrade mode: the character is placed at this version's offset and flashed, pages come from
    /// the story loader, popUp is off so each page appears whole, and goWhite sends every page turn
    /// through the white flash. Camera following is turned off here and restored from PlayerPrefs
    /// in buttonRespon.
    /// </summary>
    public void showUpgrade(int version)
    {
        canMove.anchoredPosition = new Vector2(0, 350);
        character._instance.transform.position = character._instance.offset[version] + new Vector3(0, 1.093f);
        GameManager._instance.allFreeze(true);
        character._instance.GetComponent<SpriteRenderer>().flipX = false;
        character._instance.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 1);
        blackbg.enabled = true;
        image.transform.GetChild(0).gameObject.SetActive(true);
        image.transform.GetChild(1).gameObject.SetActive(false);
        targetText = pttComment.getStory(version);
        state = State.showImage;
        timer = 0;
        goWhite = true;
        showComputer = true;
        isEnding = false;
        popUp = false;
        textUI.rectTransform.anchoredPosition = new Vector2(0, 150);
        Camera.main.GetComponent<CameraControl>().setFollow(false);
    }
    /// <summary>
    /// Ending mode waits two seconds in darkScreen, then types the single page slowly at 0.16
    /// seconds per character in larger text; the answer comes through endingButton.
    /// </summary>
    public void showEnding()
    {
        canMove.anchoredPosition = Vector2.zero;
        GameManager._instance.allFreeze(true);
        blackbg.enabled = true;
        targetText = ending;
        goWhite = false;
        showComputer = false;
        isEnding = true;
        timer = 0;
        textLenght = 0;
        textpage = 0;
        popUpTime = 0.16f;
        popUp = true;
        state = State.darkScreen;
        textUI.text = "";
        textUI.gameObject.SetActive(true);
        textUI.rectTransform.anchoredPosition = new Vector2(0, 582);
        textUI.fontSize = 36;
    }

    public void changeImage()
    {
        image.transform.GetChild(0).GetComponent<Image>().sprite = image2;
    }
    /// <summary>
    /// The image appears after 0.6 seconds; at 1.2 seconds the clock and page counters reset and
    /// typing begins.
    /// </summary>
    void updateShowImage()
    {
        timer += Time.deltaTime;
        if (timer > 0.6f)
        {
            image.SetActive(true);
            if (showComputer)
            {
                character._instance.GetComponent<SpriteRenderer>().sortingOrder = 30;
            }
            if (timer > 1.2f)
            {
                timer = 0;
                textLenght = 0;
                textpage = 0;
                state = State.showText;
                textUI.text = "";
                textUI.gameObject.SetActive(true);

                textUI.rectTransform.anchoredPosition += new Vector2(0, 1);
                textUI.rectTransform.anchoredPosition -= new Vector2(0, 1);
            }
        }
    }
    void updateShowText()
    {
        // A page is done when fully revealed, or at once when popUp is off; only the ending
        // and the prologue reveal text character by character.
        if (textLenght >= targetText[textpage].Length || !popUp)
        {
            if (!final)
            {
                // In upgrade mode the whole page is written here, since popUp is off and the
                // typing branch never runs, and the child Text holding the time text is enabled.
                if (showComputer)
                {
                    textUI.text = targetText[textpage];
                    textUI.transform.GetChild(0).GetComponent<Text>().enabled = true;
                }
                state = State.waitForRespon;
                timer = 0;
            }
            else
            {
                // Six seconds after the reply is typed the screen clears, and adding 100 pushes
                // the timer past the 6 to 106 window so this runs once; about four seconds later,
                // past 110, the credits start.
                timer += Time.deltaTime;
                if (timer >= 6 && timer < 106)
                {
                    GameManager._instance.sm.playTypeSound(1);
                    textUI.text = "";
                    image.SetActive(false);
                    textUI.gameObject.SetActive(false);
                    ynbuttonUI.SetActive(false);
                    timer += 100;
                }
                else if (timer > 110)
                {
                    timer = 0;
                    GameManager._instance.sm.changeBgMusic(7);
                    state = State.endScene;
                    thanksUI.SetActive(true);
                }
            }

        }
        else if (isEnding && counting < 100)
        {
            // A '#' marker halts typing while the count climbs 75 per second, about 1.3 seconds
            // from 0 to 100.
            counting += Time.deltaTime * 75;
            if (counting > 100)
            {
                counting = 100;
            }
            // textLenght already counts the '#', so dropping the last character and appending the
            // count turns text ending in "X#" into "X42%"; earlier markers show as 100%.
            currentText = targetText[textpage].Substring(0, textLenght - 1) + counting.ToString("0") + "%";
            currentText = currentText.Replace("#", "100%");
            textUI.text = currentText;
        }
        else
        {
            timer += Time.deltaTime;
            // Subtracting popUpTime instead of zeroing carries leftover time into the next
            // character.
            if (timer > popUpTime)
            {
                timer -= popUpTime;
                currentText = targetText[textpage].Substring(0, ++textLenght);
                if (isEnding)
                {

                    // A newline costs four extra character times (0.64 seconds at 0.16), a '#'
                    // starts the count and skips this frame's text update, and any other character
                    // plays the typing sound.
                    if (currentText.Substring(textLenght - 1) == "\n")
                    {
                        timer -= popUpTime * 4;
                    }
                    else if (currentText.Substring(textLenght - 1) == "#")
                    {
                        counting = 0;
                        return;
                    }
                    else
                    {
                        GameManager._instance.sm.playTypeSound(0);
                    }
                    currentText = currentText.Replace("#", "100%");
                }
                textUI.text = currentText;
            }
        }
    }
    void updateWaitForRespon()
    {
        // After an ending choice no buttons return; updateShowText drives the rest.
        if (final)
        {
            return;
        }
        timer += Time.deltaTime;
        // Buttons appear 0.6 seconds after a page is complete.
        if (timer > 0.6f)
        {
            if (isEnding)
            {
                ynbuttonUI.SetActive(true);
            }
            else
            {
                buttonUI.SetActive(true);
            }
        }
    }
    void updateWhiteScreen()
    {
        // At 1.5 per second the overlay takes about 0.67 seconds to reach full white and the same
        // to fade back.
        timer += add * Time.deltaTime * 1.5f;
        // At full white the character's flash is cleared and the old text removed while the
        // overlay hides the change.
        if (timer >= 1.0f)
        {
            timer = 1.0f;
            add = -1;
            character._instance.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
            textUI.text = "";
        }
        else if (add == -1 && timer <= 0)
        {
            // Back at zero the new page is revealed: masks and scrolling switch on, the drag hint
            // shows only if the page is taller than the view, and the child Text receives the time
            // text for the current version.
            Mask[0].SetActive(true);
            Mask[1].SetActive(true);
            GameManager._instance.im.canMove = true;

            if (findMaxY() > 150)
            {
                drapDownUI.SetActive(true);
            }

            state = State.showText;
            timer = 0;
            whiteLight.enabled = false;
            GameManager._instance.sm.playUpgradeSound(1);
            textUI.transform.GetChild(0).GetComponent<Text>().text = pttComment.getTime(GameManager._instance.version);

            // Versions 0 (the opening) and 1 map to index 0, and the array has six entries. Empty
            // entries never show, and the chance is 0.00025 per flash.
            int easterEggIndex = Mathf.Max(0, GameManager._instance.version - 1);
            if (Random.value <= 0.00025f && easterEgg[easterEggIndex] != "")
            {
                easterEggUI.transform.GetChild(0).GetComponent<Text>().text = easterEgg[easterEggIndex];
                easterEggUI.SetActive(true);
            }
        }
        // The timer doubles as overlay alpha, so the light follows the fade each frame.
        whiteLight.color = new Color(1, 1, 1, timer);
    }
    void updateEndScene()
    {
        // The timer stops at its first value of 3 or more, so later thresholds count on from
        // there: music starts fading about five seconds after the text is fully shown, and the
        // game resets about ten seconds after.
        if (timer < 3)
        {
            timer += Time.deltaTime;
            return;
        }
        // Credits scroll up 40 units per second until y reaches 2900, then the fourth child's text
        // fades in over four seconds.
        if (thanksUI.GetComponent<RectTransform>().anchoredPosition.y < 2900)
        {
            thanksUI.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, Time.deltaTime * 40);
        }
        else
        {
            float textAlpha = thanksUI.transform.GetChild(3).GetComponent<Text>().color.a;
            if (textAlpha < 1)
            {
                textAlpha += Time.deltaTime / 4;
                if (textAlpha > 1)
                {
                    textAlpha = 1;
                }
                thanksUI.transform.GetChild(3).GetComponent<Text>().color = new Color(1, 1, 1, textAlpha);
            }
            else
            {
                timer += Time.deltaTime;
                if (timer > 8)
                {
                    // Volume drops half a unit per second.
                    GameManager._instance.sm.GetComponent<AudioSource>().volume -= Time.deltaTime / 2;
                }
                if (timer > 13)
                {
                    GameManager._instance.resetGame(true);
                }
            }
        }
    }
    void updateDarkScreen()
    {
        // Two seconds of black before the ending text starts typing.
        timer += Time.deltaTime;
        if (timer > 2)
        {
            timer = 0;
            state = State.showText;
        }
    }
    /// <summary>
    /// Called by the page button. If a page remains, its counters reset and it enters through the
    /// white flash or straight into typing; after the last page the panel closes and the game
    /// unfreezes.
    /// </summary>
    public void buttonRespon()
    {
        if ((++textpage) < targetText.Length)
        {
            timer = 0;
            textLenght = 0;
            buttonUI.SetActive(false);
            if (goWhite)
            {
                add = 1;
                state = State.whiteScreen;
                whiteLight.enabled = true;
                GameManager._instance.sm.playUpgradeSound(0);
            }
            else
            {
                textUI.text = "";
                state = State.showText;
            }
        }
        else
        {
            state = State.none;
            show(false);
            GameManager._instance.allFreeze(false);
            // Closing the upgrade sequence undoes showUpgrade: sorting order, music for the
            // current version, scrolling, character position, the time text, and camera following
            // if the saved setting is 1.
            if (showComputer)
            {
                character._instance.GetComponent<SpriteRenderer>().sortingOrder = 0;
                GameManager._instance.sm.changeBgMusic(GameManager._instance.version);
                GameManager._instance.im.canMove = false;
                character._instance.transform.position = Vector3.zero;
                textUI.transform.GetChild(0).GetComponent<Text>().text = "";
                textUI.transform.GetChild(0).GetComponent<Text>().enabled = false;
                if (PlayerPrefs.GetInt("cameraFollow", 0) == 1)
                {
                    Camera.main.GetComponent<CameraControl>().setFollow(true);
                }
                // After the first completed upgrade sequence the flag is stored and game data is
                // loaded.
                if (PlayerPrefs.GetInt("firstPlay", 0) == 0)
                {
                    PlayerPrefs.SetInt("firstPlay", 1);
                    GameManager._instance.loadData();
                }
            }
        }
    }
    /// <summary>
    /// Either choice swaps in a one-page reply and returns to typing; final then sends the finished
    /// page to the closing timeline in updateShowText instead of the wait state.
    /// </summary>
    public void endingButton(bool yes)
    {
        ynbuttonUI.SetActive(false);
        if (yes)
        {
            targetText = endingY;
            timer = 0;
            textLenght = 0;
            state = State.showText;
        }
        else
        {
            targetText = endingN;
            timer = 0;
            textLenght = 0;
            state = State.showText;
        }
        final = true;
    }

    /// <summary>
    /// Moves the text by offset, zeroes inertia once it leaves the 150 to findMaxY range, and
    /// allows at most 75 units of overscroll past either end, which Update then eases back.
    /// </summary>
    public void dragIt(float offset, bool hideIcon = true)
    {
        if (hideIcon)
        {
            drapDownUI.SetActive(false);
        }
        Vector2 temp = textUI.rectTransform.anchoredPosition + new Vector2(0, offset);
        if (temp.y < 150 || temp.y > findMaxY())
        {
            scrollSpeed = 0;
        }
        temp.y = Mathf.Clamp(temp.y, 75, findMaxY() + 75);
        textUI.rectTransform.anchoredPosition = temp;
    }
    /// <summary>
    /// Scroll limit from the page's line count: 12 lines or fewer give the floor of 150, and each
    /// line past 13 adds 45, so 20 lines give (20 - 13) * 45 + 11 + 150 = 476.
    /// </summary>
    float findMaxY()
    {
        int line = targetText[textpage].Split(new char[] { '\n' }).Length;
        float result = (line - 13) * 45 + 11 + 150;
        if (result < 150)
        {
            result = 150;
        }
        return result;
    }
    /// <summary>
    /// Scales a drag velocity by 15 into the inertia Update applies each frame.
    /// </summary>
    public void dragSpeed(float sp)
    {
        scrollSpeed = sp * 15;
    }
}
