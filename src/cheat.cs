/*
 * Shows a hidden panel after twenty count calls since the last resetCounter, first calling
 * showConfirm(false) on SettingPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class cheat : MonoBehaviour {

	public GameObject cheatPanel;
    private int counter = 0;

    public void showCheatPanel(bool b)
    {
        cheatPanel.SetActive(b);
    }

    public void count()
    {
        counter++;
        // Because of >=, every further call also does this.
        if (counter >= 20)
        {
            GetComponent<SettingPanel>().showConfirm(false);
            showCheatPanel(true);
        }
    }

    public void resetCounter()
    {
        counter = 0;
    }
}
