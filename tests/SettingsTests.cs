/*
 * Checks the settings panel's sound, vibration, link and language controls and that their choices
 * survive a restart. It also checks how panels play their animations, how hint bubbles hide, and
 * the singleton guard on PanelSetting. Most of these tests use Start rather than Play, since none
 * of them needs the server.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void SoundIsMutedAndTheChoiceKept()
    {
        Start();
        PanelSetting setting = PanelSetting.Instance;
        float volume;
        Assert.False(setting.MyAudio.mute);
        Assert.Equal(98f, setting.SoundBtn.localPosition.x);

        // Muting moves the switch to -98, sets the SFX mixer to -80 dB, and swaps the On and Off
        // colours.
        setting.MuteSoundFx();
        Assert.True(setting.MyAudio.mute);
        Assert.Equal(-98f, setting.SoundBtn.localPosition.x);
        Assert.True(setting.AudioMixer.GetFloat("SFX", out volume));
        Assert.Equal(-80f, volume);
        Assert.Equal(setting.ColorText[0], setting.Off.color);
        Assert.Equal(setting.ColorText[1], setting.On.color);
        Quit();

        Start();
        setting = PanelSetting.Instance;
        Assert.True(setting.MyAudio.mute);
        Assert.Equal(-98f, setting.SoundBtn.localPosition.x);
        // Unmuting after the restart sets 0 dB and stores 1 under SFX.
        setting.MuteSoundFx();
        setting.AudioMixer.GetFloat("SFX", out volume);
        Assert.Equal(0f, volume);
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));

        // Sound index 3 plays the Open clip.
        setting.PlaySoundFX(3);
        Assert.Equal("Open", setting.MyAudio.clip.name);
        Assert.True(setting.MyAudio.isPlaying);
    }

    [Fact]
    public void VibrationIsSwitchedAndTheChoiceKept()
    {
        Start();
        Assert.True(PanelSetting.Instance.vibration);
        // Switching vibration off stores 0 under vibe, and the restart reads it back; the default
        // is 1.
        PanelSetting.Instance.VibOnOff();
        Assert.Equal(-98f, PanelSetting.Instance.vibrationBtn.localPosition.x);
        Assert.Equal(PanelSetting.Instance.ColorText[0], PanelSetting.Instance.vibeOff.color);
        Quit();

        Start();
        Assert.False(PanelSetting.Instance.vibration);
        Assert.Equal(0, PlayerPrefs.GetInt("vibe", 1));
    }

    [Fact]
    public void LinkOpensTheAddress()
    {
        Start();
        // OpenURL writes to the console, so Console.Out is captured and always restored, leaving
        // later tests with the real console.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Program.Command("PanelSetting OpenLien https://example.com/game", TextWriter.Null); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL https://example.com/game", output.ToString());
    }

    [Fact]
    public void LanguageComesFromTheSystemOrTheSavedChoiceAndSteps()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // A French LANG selects French at start-up. The old value is put back in finally.
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        try
        {
            Start();
            LocalizationManager localization = LocalizationManager.instance;
            Assert.Equal(Language.FR, localization.MyLanguage);
            Assert.Equal("Paramètres", Get<Text>("SettingsTitle").text);
            Assert.Equal("Canon de fer", Get<Text>("NameStore1").text);

            // NextLanguage steps from French to Chinese, then Arabic, then English.
            // PreviousLanguage from English goes back to Arabic and saves it.
            localization.NextLanguage();
            Assert.Equal("设置", Get<Text>("SettingsTitle").text);
            localization.NextLanguage();
            Assert.Equal("الإعدادات", Get<Text>("SettingsTitle").text);
            localization.NextLanguage();
            Assert.Equal(Language.EN, localization.MyLanguage);
            localization.PreviousLanguage();
            Assert.Equal(Language.AR, localization.MyLanguage);
            Assert.Equal((int)Language.AR, PlayerPrefs.GetInt("language"));
            // A missing key gives this fallback text, which the next test treats as a failure.
            Assert.Equal("Localized text not found", localization.GetLocalizedValue("nokey"));
            Quit();

            // LANG is still French here, so the saved Arabic choice wins over the system language.
            Start();
            Assert.Equal(Language.AR, LocalizationManager.instance.MyLanguage);
            Assert.Equal("الإعدادات", Get<Text>("SettingsTitle").text);
        }
        finally { Environment.SetEnvironmentVariable("LANG", lang); }
    }

    [Fact]
    public void EveryLanguageFileHoldsEveryKeyTheGameAsks()
    {
        Start();
        string[] keys = { "NoAds", "PleasecheckyourInternetconnection", "fbdisconnected", "fbconnected", "LogoutFb", "LoginFb", "already connected",
            "Usernamealreadyused", "invalidrequest", "level", "Canon1", "Canon2", "Canon3", "Canon4", "Settings", "Sound", "Vibration" };
        // Each key is checked after every one of five steps, starting from the language chosen at
        // start-up.
        for (int i = 0; i < 5; i++)
        {
            LocalizationManager.instance.NextLanguage();
            foreach (string key in keys) Assert.NotEqual("Localized text not found", LocalizationManager.instance.GetLocalizedValue(key));
        }
    }

    [Fact]
    public void PanelsPlayOnlyOnAChangeAndHintsHide()
    {
        Start();
        PanelBuy panel = Get<PanelBuy>("PanelBuy");
        // Panels start closed, with their first child inactive.
        Assert.False(panel.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(panel.IsOpen());
        panel.Open();
        Assert.Equal("Open", panel.animation.clip);
        panel.animation.Stop();
        // Opening a panel that is already open does not play the animation again.
        panel.Open();
        Assert.False(panel.animation.isPlaying);
        panel.Close();
        Assert.Equal("Close", panel.animation.clip);

        GameObject copy = (GameObject)UnityEngine.Object.Instantiate(GameScene.Objects["PanelSetting"], new Vector3(), Quaternion.identity);
        // The copy loses its PanelSetting, and the singleton keeps the scene's original. The test
        // uses == so that Unity's equality counts a destroyed component as null.
        Assert.True(copy.GetComponent<PanelSetting>() == null);
        Assert.Same(GameScene.Objects["PanelSetting"], PanelSetting.Instance.gameObject);

        ClickFalse hint = Get<ClickFalse>("HintBubble");
        // A plain hint hides itself. With _isParent it hides the Hint object instead. With
        // _isComplete, reached here through a typed command, it shows Complete and hides itself.
        hint.OnPointerClick(new PointerEventData());
        Assert.False(hint.gameObject.activeSelf);
        hint.gameObject.SetActive(true);
        hint._isParent = true;
        hint.OnPointerClick(new PointerEventData());
        Assert.False(GameScene.Objects["Hint"].activeSelf);
        GameScene.Objects["Hint"].SetActive(true);
        hint._isComplete = true;
        Program.Command("HintBubble OnPointerClick", TextWriter.Null);
        Assert.True(GameScene.Objects["Complete"].activeSelf);
        Assert.False(hint.gameObject.activeSelf);
    }

    [Fact]
    public void TargetMarkersGoOnceTheGameIsNotRunning()
    {
        Play();
        // Firing leaves one target marker. It is gone one frame after the status leaves Finish.
        Get<Canon>("Canon1").Fire(0.5f);
        Frames(1);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DestroyObject>());
        GameManager.Instance.GameStatu = GameStatu.GameOver;
        Frames(1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DestroyObject>());
    }
}
