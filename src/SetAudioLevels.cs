/*
 * Setters for the Wwise RTPCs BGM_Volume and SFX_Volume, applied globally with no game object, and
 * for the first FPCameraController's mouse sensitivity.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Audio;

public class SetAudioLevels : MonoBehaviour
{
    public AudioMixer mainMixer;

    public void Start()
    {
    }

    public void SetMusicLevel(float musicLvl)
    {
        AkSoundEngine.SetRTPCValue("BGM_Volume", musicLvl, null);
    }

    public void SetSfxLevel(float sfxLevel)
    {
        AkSoundEngine.SetRTPCValue("SFX_Volume", sfxLevel, null);
    }

    public void SetMouseSensi(float level)
    {
        // mouseRotation multiplies each frame's mouse delta by this value.
        FindObjectOfType<FPCameraController>().sensitivity = level;
    }

}
