/*
 * Menu toggles for sound and vibration, stored in PlayerPrefs as 0/1 flags that default to 1. Each
 * flag indexes its sprite array, so each array needs entries 0 and 1. A toggle plays the menu
 * click, flips the flag, saves it and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSound : MonoBehaviour
{
    public static int soundVolume;
    public static int vibrate;
    public Image[] setButtons;
    public Sprite[] soundSprite;
    public Sprite[] vibrateSprite;
    public MenuUI menuUI;

    private void Awake()
    {
        // The click sound comes from the MenuUI on the main camera.
        menuUI = Camera.main.GetComponent<MenuUI>();
        if (PlayerPrefs.HasKey("soundVolume"))
        {
            soundVolume = PlayerPrefs.GetInt("soundVolume");
        }
        else
        {
            soundVolume = 1;
        }
        if (PlayerPrefs.HasKey("vibrate"))
        {
            vibrate = PlayerPrefs.GetInt("vibrate");
        }
        else
        {
            vibrate = 1;
        }
        setButtons[0].sprite = soundSprite[soundVolume];
        setButtons[1].sprite = vibrateSprite[vibrate];

    }
    public void setVolume()
    {
        menuUI.menuSource.Play();
        if (soundVolume == 1)
        {
            soundVolume = 0;
        }
        else
        {
            soundVolume = 1;
        }
        PlayerPrefs.SetInt("soundVolume", soundVolume);
        setButtons[0].sprite = soundSprite[soundVolume];
    }
    public void setVibrate()
    {
        menuUI.menuSource.Play();
        if (vibrate == 1)
        {
            vibrate = 0;
        }
        else
        {
            vibrate = 1;
        }
        PlayerPrefs.SetInt("vibrate", vibrate);
        setButtons[1].sprite = vibrateSprite[vibrate];
    }
}
