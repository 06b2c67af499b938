using UnityEngine;

public class DestroySelf : MonoBehaviour {

	public bool destoryParent;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// With destoryParent set, the parent is destroyed, and this object goes with it.
	/// </summary>
	void DestroyIt() {
		if (destoryParent)
			Destroy (transform.parent.gameObject);
		else
			Destroy (gameObject);
	}
}
