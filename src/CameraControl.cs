/*
 * Moves the camera with the character while following is on, zooming in to size 1.5; turning it
 * off zooms out to 2 and recentres, and toggling saves the choice.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    bool follow = false;

    void Update() {
        if (follow)
        {
            var pos = character._instance.transform.position;
            // Clamping holds the camera within ±0.28 by ±0.5 of the origin, so it stops at those
            // edges.
            pos.x = Mathf.Clamp(pos.x, -0.28f, 0.28f);
            pos.y = Mathf.Clamp(pos.y, -0.5f, 0.5f);
            pos.z = -10;
            transform.position = pos;
        }
    }

    public void setFollow(bool b)
    {
        follow = b;
        GetComponent<Camera>().orthographicSize = b ? 1.5f : 2f;

        if (!b)
        {
            transform.position = new Vector3(0, 0, -10);
        }
        UIManager._instance.updateCameraFollow(b);
    }

    public void tiggerFollow()
    {
        setFollow(!follow);
        PlayerPrefs.SetInt("cameraFollow", follow ? 1 : 0);
    }

}
