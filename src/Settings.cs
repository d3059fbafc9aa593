/*
 * Stores music and sound switches as bools that default to on, applies them as mixer volumes and
 * button transparency, and opens store and privacy pages. Each toggle flips its flag, then
 * reapplies both through loadSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour
{
    public Image soundButton;
    public Image musicButton;
    public AudioMixer mixer;

    void Start()
    {
        loadSettings();
    }

    public void rateus()
    {
        Application.OpenURL("market://details?id=com.example.lastmanstanding");
    }
    public void togleMusic()
    {
        Register.setBool("Music", !Register.getBool("Music", true));
        loadSettings();
    }
    public void togleSound()
    {
        Register.setBool("Sound", !Register.getBool("Sound", true));
        loadSettings();
    }
    public void privacyPolicy()
    {
        Application.OpenURL("https://studio.example/privacy-policy");
    }
    void loadSettings()
    {
        Color color = musicButton.color;
        bool music = Register.getBool("Music", true);
        // 0 dB is unchanged volume and -80 dB is the mixer floor, which silences the group.
        mixer.SetFloat("MusicVolume",music ? 0 : -80);
        color.a = music ? 1 : .3f;
        musicButton.color = color;

        bool sound = Register.getBool("Sound", true);
        mixer.SetFloat("SoundVolume",sound ? 0 : -80);
        // The color read from musicButton is reused, so soundButton takes its RGB.
        color.a = sound ? 1 : .3f;
        soundButton.color = color;
    }


}
