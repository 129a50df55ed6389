using UnityEngine;

/// <summary>
/// Plays the game's clips through the object's AudioSource, unless the options mute them.
/// </summary>
public class SoundManager : MonoBehaviour {
    public AudioClip AlienImpact;
    public AudioClip ShipMove1;
    public AudioClip ShipKilled;
    public OptionHandler Options;

    private AudioSource Source;

    // Use this for initialization
    void Start () {
        Source = GetComponent<AudioSource>();
    }

    public void PlayAlienImpact() {
        Play(AlienImpact);
    }

    public void PlayShipMove1() {
        if (Options.ShipSound) {
            Play(ShipMove1);
        }
    }

    public void PlayShipKilled() {
        Play(ShipKilled);
    }

    void Play(AudioClip clip) {
        if (!Options.Mute) {
            Source.PlayOneShot(clip);
        }
    }
}
