/*
 * Binds three toggles to MainManager's music, sound and battery settings. The toggles are filled
 * one frame after enable, and SaveSettings writes all three back and plays the main theme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiSettingsWindow : MonoBehaviour {

    public Toggle music;
    public Toggle sound;
    public Toggle battery;

    private void OnEnable() {

        StartCoroutine(loadAfterOneFrame());
    }

    void loadSettings() {
        Debug.Log("Settings are loaded as: Sound: " + Singleton<MainManager>.Instance.settingSound + " and battery: " + Singleton<MainManager>.Instance.settingBattery);
        music.isOn = Singleton<MainManager>.Instance.settingMusic;
        sound.isOn = Singleton<MainManager>.Instance.settingSound;
        battery.isOn = Singleton<MainManager>.Instance.settingBattery;
    }

    public void SaveSettings() {
        Singleton<MainManager>.Instance.setSettings(music.isOn, sound.isOn, battery.isOn);
        Singleton<AudioManager>.Instance.PlayMusic((int)AudioManager.musics.mainTheme);
    }

    IEnumerator loadAfterOneFrame() {
        // Yielding any non-null value such as 1 suspends the coroutine until the next frame.
        yield return 1;
        loadSettings();
    }
}
