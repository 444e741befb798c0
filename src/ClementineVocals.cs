/*
 * Persists across scene loads and plays its AudioSource at most once, on the first play call after
 * Start.
 */
using UnityEngine;

public class ClementineVocals : MonoBehaviour {

    bool iWannaPlay;
    
	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(this.gameObject);
	}

    void Start()
    {
        iWannaPlay = true;
    }

    public void play()
    {
        if (iWannaPlay)
        {
            this.GetComponent<AudioSource>().Play();
            iWannaPlay = false;
        }
    }
}
