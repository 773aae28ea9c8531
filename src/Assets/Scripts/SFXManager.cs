using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent sound player. Clips are looked up by name and played through the AudioSource on this
/// object.
/// </summary>
public class SFXManager : MonoBehaviour {

    public List<AudioClip> listOfSounds = new List<AudioClip>();

    public static SFXManager instance;

    void Awake()
    {
        //Don't destroy on load
        DontDestroyOnLoad(this.gameObject);

        //If more than one object of same type, destroy. Only one allowed
        if (FindObjectsOfType<SFXManager>().Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }

        //If this is the first object of it's kind then assign this to instance
        if (!instance)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StopSound()
    {
        GetComponent<AudioSource>().Stop();
    }
    /// <summary>
    /// Plays the first clip whose name matches exactly. PlayOneShot lets it overlap sounds already
    /// playing.
    /// </summary>
    public void PlaySound(string name)
    {
        var clip = listOfSounds.Find(p => p.name == name);

        if (clip == null)
        {
            Debug.LogError("Sound clip by the name " + name + " not found in the list");
            return;
        }

        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
