/*
 * Plays a level's music and sound effects. At Start it finds the three speakers by name and wires
 * the start and reset buttons to switch music. Each frame it picks the music clip from the static
 * flags in dropdown_funct and GlobalVolume, and applies the global volume to all three speakers.
 * Other scripts call the one-shot methods to play death, win, attack and guard sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class musicManager : MonoBehaviour
{
    // Start is called before the first frame update
    public AudioSource fxSpeaker;
    public AudioSource musicSpeaker;
    public AudioSource sfxSpeaker;
    public AudioSource[] speakers;
    public AudioClip codeMusic;
    public AudioClip codeMusic1;
    public AudioClip playMusic;
    public AudioClip lavaDeath;
    public AudioClip stabDeath;
    public AudioClip blockedDeath;
    public AudioClip win;
    public AudioClip guardDie;
    public AudioClip attack;
    public Button startButton;
    public Button resetButton;
    void Start()
    {
        // Speakers are matched by GameObject name, so the scene needs sources named MusicSpeaker,
        // FXSpeaker and SFXSpeaker, or these fields keep their Inspector values.
        speakers = GameObject.FindObjectsOfType<AudioSource>();

        for(int i = 0;i < speakers.Length;i++){
            if (speakers[i].name == "MusicSpeaker"){
                musicSpeaker = speakers[i];
            }else if( speakers[i].name == "FXSpeaker"){
                fxSpeaker = speakers[i];
            }else if(speakers[i].name == "SFXSpeaker"){
                sfxSpeaker = speakers[i];
            }
        }
        startButton.onClick.AddListener(offCodeMusic);
        resetButton.onClick.AddListener(onCodeMusic);
        musicSpeaker.clip = codeMusic;
    }

    // Update is called once per frame
    void Update()
    {
        if (!dropdown_funct.isRun){
            if (GlobalVolume.useMusic1){
                musicSpeaker.clip = codeMusic;
            }else{
                musicSpeaker.clip = codeMusic1;
            }
            
        }
        // This check comes after the coding-music choice, so while IntroDone is true, playMusic
        // overrides that choice every frame.
        if(GlobalVolume.IntroDone){
            musicSpeaker.clip = playMusic;
        }
            
        
        // This restarts the music whenever it has stopped, so the current clip starts again.
        if (!musicSpeaker.isPlaying){
            musicSpeaker.Play();
        }
        // For example, a volume of 50 gives 0.5 on each speaker.
        float volumeLevel = GlobalVolume.volume/100f;
        fxSpeaker.volume = volumeLevel;
        sfxSpeaker.volume = volumeLevel;
        musicSpeaker.volume = volumeLevel;
    }

    public void killedSound(){
        fxSpeaker.clip = stabDeath;
        fxSpeaker.Play();
    }

    public void burntSound(){
        fxSpeaker.clip = lavaDeath;
        fxSpeaker.Play();
    }
    public void blockedSound(){
        fxSpeaker.clip = blockedDeath;
        fxSpeaker.Play();
    }
    public void winSound(){
        fxSpeaker.clip = win;
        fxSpeaker.Play();
    }

    public void offCodeMusic(){
        musicSpeaker.clip = playMusic;
        musicSpeaker.Play();
    }
    public void onCodeMusic(){
        musicSpeaker.clip = codeMusic;
        musicSpeaker.Play();
    }

    public void playGuardDeath(){
        sfxSpeaker.clip = guardDie;
        sfxSpeaker.Play();
    }
    public void playAttack(){
        // The attack sound uses fxSpeaker, so it cuts off any death or win clip playing there.
        // Guard deaths use sfxSpeaker and can overlap with it.
        fxSpeaker.clip = attack;
        fxSpeaker.Play();
    }
}
