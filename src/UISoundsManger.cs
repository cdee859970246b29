/*
 * Plays the button-press clip at buttonPressVolume through this object's AudioSource; other code
 * reaches it through the static current field set in Start.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class UISoundsManger : MonoBehaviour {

    public static UISoundsManger current;

    public AudioClip buttonPress;
    [Range(0, 1)] public float buttonPressVolume;

    protected AudioSource source;

    private void Start () {
        current = this;
        source = GetComponent<AudioSource>();
    }

    public void PlayButtonPress(){
        source.volume = buttonPressVolume;
        source.PlayOneShot(buttonPress);
    }
}
