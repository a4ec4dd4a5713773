using UnityEngine;

public class CarAudioManager : MonoBehaviour
{
    public AudioSource carSource;
    public AudioClip[] clips;
    // Start is called before the first frame update
    void Start()
    {
        carSource = GetComponent<AudioSource>();
        // Volume is read once at start, so a later change to SettingsSound.soundVolume does not
        // reach this source.
        carSource.volume = SettingsSound.soundVolume;
    }
}
