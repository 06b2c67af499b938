/*
 * Turns the Image on this GameObject on or off through two public methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class showandhide : MonoBehaviour
{
    private Image image;
	private void Awake()
	{
        image = GetComponent<Image>();
	}
    
    public void ashow()
	{
        image.enabled = true;
	}
	public void bhide()
	{
        image.enabled = false;
	}
}
