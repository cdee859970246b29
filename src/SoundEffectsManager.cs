/*
 * Plays the round-end, purchase and count clips through the one AudioSource on this object,
 * reachable through the static current field that Start sets.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectsManager : MonoBehaviour {

    public static SoundEffectsManager current;

    public AudioClip roundEnded;
    [Range(0, 1)] public float roundEndedVolume = 1f;

	[Space(5)]
    public AudioClip purchase;
    [Range(0, 1)] public float purchaseVolume = 1f;

	[Space(5)]
    public AudioClip countSound;
    [Range(0, 1)] public float countVolume = 1f;

    protected AudioSource source;

    void Start () {
        current = this;
        source = GetComponent<AudioSource>();
    }

    public void PlayRoundEnded() {
        // Volume is set on the shared source before each shot, so the latest call's volume also
        // applies to a clip from this source that is still playing.
        source.volume = roundEndedVolume;
        source.PlayOneShot(roundEnded);
    }

    public void PlayPurchaseSound() {
        source.volume = purchaseVolume;
        source.PlayOneShot(purchase);
    }

    public void PlayCountSound(){
        source.volume = countVolume;
        source.PlayOneShot(countSound);
    }
}
