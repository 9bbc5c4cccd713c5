using UnityEngine;

public class LevelHubMusicManager : MonoBehaviour
{
    // Start is called before the first frame update
    public AudioSource speaker;
    public AudioClip music1;
    public AudioClip music2;
    void Start()
    {
        speaker.clip = music1;
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GlobalVolume.useMusic1){
            speaker.clip = music1;
        }else{
            speaker.clip = music2;
        }

        if (!speaker.isPlaying){
            speaker.Play();
        }
        float volumeLevel = GlobalVolume.volume/100f;
        speaker.volume = volumeLevel;
    }
}
