/*
 * Holds game-wide settings in static fields that other scripts read: volume, the music choice,
 * level unlocks and the IntroDone flag. Each scene's instance wires the music toggle and keeps the
 * volume in sync with the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.VisualScripting;

public class GlobalVolume : MonoBehaviour
{
    public static int volume = 50;
    public TextMeshProUGUI VolumeName;
    public Slider volumeSlider;
    public Button switchMusic;
    public static bool useMusic1 = true;
    public static bool level2Unlock;
    public static bool level3Unlock;
    public static bool IntroDone = true;

    // Start is called before the first frame update
    void Start()
    {
        if (switchMusic != null){
            switchMusic.onClick.AddListener(switchMusicFunc);
        }
        // A non-default volume is pushed back into this scene's slider, so the setting carries
        // over between scenes.
        if (volume != 50){
            volumeSlider.value = volume;
        }

        if (level2Unlock.IsUnityNull()){
            level2Unlock = false;
        }

        if (level3Unlock.IsUnityNull()){
            level3Unlock = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (volumeSlider != null && VolumeName != null){
            // The slider value is truncated to an int, so 72.9 becomes 72.
            volume = (int)volumeSlider.value;
            VolumeName.text = volume.ToString();
        }
    }

    void switchMusicFunc(){
        useMusic1 = !useMusic1;
    }

    public void setLevel2True(){
        level2Unlock = true;
    }
    public void setLevel3True(){
        level3Unlock = true;

    }

    /// <summary>
    /// The names are inverted: setIntroDone clears the flag and resetIntroDone sets it, and
    /// musicManager forces playMusic while it is true.
    /// </summary>
    public void setIntroDone(){
        IntroDone = false;
    }

    public void resetIntroDone(){
        IntroDone = true;
    }

}
