/*
 * Shows a diary of pages laid out side by side in one strip. Update eases the strip toward the
 * current page, and left and right step the page index and toggle the arrow buttons at each end.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiaryPanel : MonoBehaviour {

	private int index;
	public int max;

	public GameObject cover;
	public RectTransform pages;

	public GameObject leftButton;
	public GameObject rightButton;

	public void updateBook(int version) {
		max = version;
		for (int i = 0; i < pages.childCount; i++) {
			// Pages 0 through max are shown, so version 2 reveals three pages.
			pages.transform.GetChild (i).gameObject.SetActive (i <= max);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (pages.gameObject.activeInHierarchy) {
			Vector2 v = pages.anchoredPosition;
			// Each page is 590 units wide, so index 2 targets x = -1180; each frame covers
			// deltaTime*5 of the remaining gap.
			v.x = Mathf.Lerp (v.x, -index * 590, Time.deltaTime * 5f);
			pages.anchoredPosition = v;
		}
	}

	public void showIt(bool show) {
		pages.gameObject.SetActive (show);
		leftButton.SetActive(false);
		// When max is 0 there is only one page, so the right arrow stays hidden.
		if (max == 0)
			rightButton.SetActive (false);
		else
			rightButton.SetActive (show);
		cover.SetActive (show);
		// Game touch is blocked while the diary is open.
		GameManager._instance.im.allowTouch = !show;
		if (show) {
			index = 0;
			pages.anchoredPosition = Vector2.zero;
		}
	}

	public void right() {
		index++;
		if (index >= max) {
			rightButton.SetActive (false);
		}
		if (index == 1) {
			leftButton.SetActive (true);
		}
	}

	public void left() {
		index--;
		if (index == max - 1) {
			rightButton.SetActive (true);
		}
		if (index <= 0) {
			leftButton.SetActive (false);
		}
	}
}
