/*
 * Switches between engine and idle audio by rigidbody speed, raising engine pitch as speed grows.
 */
using UnityEngine;

public class CarSound : MonoBehaviour { 

	// Use this for initialization
	void Start () {
        myAudio = GetComponent<AudioSource>();
    }
    public GameObject idleAudio;
	AudioSource myAudio;
	float pitch;
	public Rigidbody rb;
	// Update is called once per frame
	void Update () {

        if (rb.velocity.magnitude > 2)
        {
            // Pitch rises linearly with speed: at 20 units per second it is 1 + 12/20 = 1.6.
            myAudio.pitch = 1 + (rb.velocity.magnitude * 0.6f) / 20;
            myAudio.mute = false;
            idleAudio.SetActive(false);
        }
        else
        {
            idleAudio.SetActive(true);
            myAudio.mute = true;
        }
		    
	}
}
