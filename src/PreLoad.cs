using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoad : MonoBehaviour {
    private float timer;
    private AsyncOperation asyncLoad;
    // Use this for initialization
    void Start () {
	    // Loads build index 1 in the background but holds activation until 4 seconds pass, so the
	    // splash stays up at least that long.
	    asyncLoad = SceneManager.LoadSceneAsync(1);
        asyncLoad.allowSceneActivation = false;
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if(timer > 4f) {
            asyncLoad.allowSceneActivation = true;
        }
	}
}
