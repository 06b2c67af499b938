using UnityEngine;

public class BgMusic : MonoBehaviour
{
	private float volume = 0.1f;
	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.HasKey ("volume")) {
			volume = PlayerPrefs.GetFloat ("volume");
			GetComponent<AudioSource> ().volume = volume;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void toggleMusic()
	{
        // This flips between 0.1 and 0 (0.1 - 0.1 = 0, 0.1 - 0 = 0.1), but only if the stored
        // volume is one of those two values.
        volume = 0.1f - volume;
        PlayerPrefs.SetFloat ("volume", volume);
        GetComponent<AudioSource> ().volume = volume;
	}
}
