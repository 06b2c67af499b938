/*
 * Each frame, reads the first touch on iPhone or Android, or the left mouse button in the Windows
 * editor; any other platform does nothing. A press hit-tests the 2D collider under the point: an
 * object tagged "Monster" opens a panel and plays a sound, and an empty spot adds experience and
 * plays another sound. While canMove is set, press, drag and release also scroll the story panel
 * vertically. Each drag sends the y change since the previous sample, and release sends the y span
 * of the recent samples in lastPos as a fling speed.
 */
using System.Collections;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public bool canMove = false;
    private Vector2 touchPos;
    private float dist;
    /// <summary>
    /// Read once when the component is created, so the platform branch in Update is fixed for its
    /// lifetime.
    /// </summary>
    private RuntimePlatform platform = Application.platform;
    public bool allowTouch = true;
	/// <summary>
	/// Boxed Vector2 screen samples for the current gesture, oldest first, trimmed to at most five
	/// after each move.
	/// </summary>
	private ArrayList lastPos = new ArrayList();

    // Update is called once per frame
    void Update()
    {
        if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
        {
			if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // checkTouch returns null when no collider is under the point, which
                    // activeTouchTarget treats as an empty tap.
                    Transform target = checkTouch(Input.GetTouch(0).position);
                    activeTouchTarget(target);
                }
				if (canMove) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						touchPos = Input.GetTouch (0).position;
						// Cleared on press so the release speed only measures this gesture;
						// dragSpeed(0) stops any earlier fling.
						lastPos.Clear();
						lastPos.Add(touchPos);
                        UIManager._instance.uiStoryPanel.dragSpeed(0f);
					}
					if (Input.GetTouch(0).phase == TouchPhase.Moved) {
						touchPos = Input.GetTouch (0).position;
						Vector2 pos = touchPos;
						if (lastPos.Count > 0) {
							// On the first move after a press this is the press point, so the
							// first delta is measured from where the finger went down.
							pos = (Vector2)lastPos[lastPos.Count - 1];
						}
						lastPos.Add(touchPos);
						// Example: samples at y=100,110,125,140,160 and a new one at 185 drop 100,
						// so a release then gives speed 185-110=75.
						if (lastPos.Count > 5) {
							lastPos.RemoveAt(0);
						}
                        if (canMove)
                        {
                            UIManager._instance.uiStoryPanel.dragIt(touchPos.y - pos.y, true);
                        }
					}
					if (Input.GetTouch(0).phase == TouchPhase.Ended) {
						if (lastPos.Count < 1) {
							return;
						}
						float speed = ((Vector2)lastPos[lastPos.Count - 1]).y - ((Vector2)lastPos[0]).y;
                        UIManager._instance.uiStoryPanel.dragSpeed(speed);
					}
				}
			}
        }
        else if (platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Transform target = checkTouch(Input.mousePosition);
                activeTouchTarget(target);
            }
			if (canMove) {
				if (Input.GetMouseButtonDown (0)) {
					touchPos = Input.mousePosition;
					lastPos.Clear();
					lastPos.Add(touchPos);
				    UIManager._instance.uiStoryPanel.dragSpeed(0f);
				}
				// GetMouseButton is also true on the press frame, so that frame adds the press
				// point twice and sends a delta of 0.
				if (Input.GetMouseButton (0)) {
					touchPos = Input.mousePosition;
					Vector2 pos = touchPos;
					if (lastPos.Count > 0) {
						pos = (Vector2)lastPos[lastPos.Count - 1];
					}
					lastPos.Add(touchPos);
					if (lastPos.Count > 5) {
						lastPos.RemoveAt(0);
					}
                    UIManager._instance.uiStoryPanel.dragIt(touchPos.y - pos.y, true);
				}
				if (Input.GetMouseButtonUp (0)) {
					if (lastPos.Count < 1) {
						return;
					}
					float speed = ((Vector2)lastPos[lastPos.Count - 1]).y - ((Vector2)lastPos[0]).y;
					UIManager._instance.uiStoryPanel.dragSpeed(speed);
				}
			}
        }
    }

    void activeTouchTarget(Transform target)
    {
        // With allowTouch off, neither the monster panel nor the experience gain happens.
        if (!allowTouch)
        {
            return;
        }
        string tag = string.Empty;
        if (target != null)
        {
            tag = target.tag;
            // A hit on any other tag does nothing; only a miss gives experience.
            if (tag == "Monster")
            {
                GameManager._instance.uim.uiSuperPanel.showPanel(true);
                GameManager._instance.sm.playUISound(2);
            }
        }
        else
        {
            GameManager._instance.addExp(1, true);
            GameManager._instance.sm.playUISound(3);
        }
    }

    Transform checkTouch(Vector3 pos)
    {
        Vector3 wp = Camera.main.ScreenToWorldPoint(pos);

        // Only x and y of the world point are used for the 2D overlap test.
        Vector2 touchPos = new Vector2(wp.x, wp.y);

        Collider2D hit = Physics2D.OverlapPoint(touchPos);
        if (hit)
        {
            Debug.Log("hit");
            return hit.transform;
        }
        return null;
    }
}
