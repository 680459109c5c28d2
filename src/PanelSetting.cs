using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Settings panel for sound effects and vibration. Each toggle flips a flag, slides its button,
/// swaps the label colors and writes PlayerPrefs. It also plays effect clips and opens external
/// links.
/// </summary>
public class PanelSetting : SingletonPanel<PanelSetting>
{
    public AudioSource MyAudio;
    public AudioMixer AudioMixer;
    public AudioClip[] Clips;

    public Transform SoundBtn;
    public Transform vibrationBtn;
    public bool vibration;

    public Text On, Off, vibeOn, vibeOff;
    public Color[] ColorText;

    public Animation Anim;
    public SwitchButton Fb;

    protected override void Awake()
    {
        base.Awake();
        vibration = PlayerPrefs.GetInt("vibe", 1) != 0;
        MyAudio.mute = PlayerPrefs.GetInt("SFX", 1) == 0;
        // Each toggle flips state, so two calls restore the loaded value while applying the button
        // position and colors, e.g. a saved vibe of 1 becomes false, then true with the button at
        // x 98.
        VibOnOff();
        VibOnOff();
        MuteSoundFx();
        MuteSoundFx();
    }

    public void MuteSoundFx()
    {
        if (MyAudio.mute == true)
        {
            MyAudio.mute = false;
            SoundBtn.DOLocalMoveX(98, 0.2f);
            // ColorText[0] is the highlight color for the active label and ColorText[1] the dimmed
            // one.
            On.color = ColorText[0];
            Off.color = ColorText[1];
            // The SFX mixer parameter is set to 0 dB when sound is on and -80 dB when muted, which
            // silences the whole group and not only MyAudio.
            AudioMixer.SetFloat("SFX", 0f);
            PlayerPrefs.SetInt("SFX", 1);

        }
        else
        {
            SoundBtn.DOLocalMoveX(-98, 0.2f);
            MyAudio.mute = true;
            Off.color = ColorText[0];
            On.color = ColorText[1];
            AudioMixer.SetFloat("SFX", -80f);
            PlayerPrefs.SetInt("SFX", 0);
        }
    }

    public void VibOnOff()
    {
        if (vibration == false)
        {
            vibrationBtn.DOLocalMoveX(98, 0.2f);
            vibeOn.color = ColorText[0];
            vibeOff.color = ColorText[1];
            vibration = true;
            PlayerPrefs.SetInt("vibe", 1);

        }
        else
        {
            vibrationBtn.DOLocalMoveX(-98, 0.2f);
            vibeOff.color = ColorText[0];
            vibeOn.color = ColorText[1];
            vibration = false;
            PlayerPrefs.SetInt("vibe", 0);
        }
    }

    public void PlaySoundFX(int numClip)
    {
        // Replacing the clip interrupts any effect still playing on this source.
        MyAudio.clip = Clips[numClip];
        MyAudio.Play();
    }

    public void OpenLien(string url)
    {
        Application.OpenURL(url);
    }
  
}
