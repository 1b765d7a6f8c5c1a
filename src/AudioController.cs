/*
 * Plays game sound effects and keeps background music in step with the settings in GameManager.
 * Each public Sound method passes one clip to RunSound, which plays it only when key_sound is 1.
 * It does this by starting a coroutine that makes a temporary GameObject with its own AudioSource
 * and destroys it once the clip's length has passed. Background music is rechecked every frame, so
 * changes to key_music or the mode apply without further calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private AudioSource fxSound;
    public AudioSource BGmusic;
    // knight
    public AudioClip KnightAtk;
    public AudioClip KnightSpecial;
    public AudioClip KnightSkill1;
    public AudioClip KnightSkill2;
    public AudioClip KnightSkill3;
    public AudioClip KnightBlink;
    public AudioClip KnightHurt;

    public AudioClip Voice1K;
    public AudioClip Voice2K;
    public AudioClip Voice3K;
    public AudioClip Voice4K;
    public AudioClip Voice5K;
    public AudioClip Voice6K;

    //bow
    public AudioClip BowAtk;
    public AudioClip BowSkill1;
    public AudioClip BowSkill2;
    public AudioClip BowSkill3;
    public AudioClip BowBlink;

    //Tank
    public AudioClip TankAtk;
    public AudioClip TankAtk2;
    public AudioClip TankSpecial;
    public AudioClip TankSkill1;
    public AudioClip TankSkill2;
    public AudioClip TankSkill3;
    public AudioClip TankBlink;

    /// <summary>
    /// Index of the next knight voice clip, cycling 0 to 5.
    /// </summary>
    private int soundKnight = 0;

    private void Update()
    {
        // Music is unmuted only in single player with key_music 1. It is muted when key_music is 0
        // or in any other mode, and any other key_music value in single player leaves the mute
        // state unchanged.
        if (GameManager.key_music == 0 || GameManager.isMS != ModesSingleMulti.Modes.SinglePlayer)
        {
            BGmusic.mute = true;
        }
        else if (GameManager.key_music == 1 && GameManager.isMS == ModesSingleMulti.Modes.SinglePlayer)
        {
            BGmusic.mute = false;
        }
        // key_music doubles as the volume, so 1 is full volume and 0 silent.
        BGmusic.volume = GameManager.key_music;
    }

    private void SetBGMusic()
    {
        if (GameManager.key_music == 0)
        {
            BGmusic.mute = true;
        }
        else
        {
            BGmusic.mute = false;
        }
    }

    public void SoundVoiceKnight()
    {
        // Example: six calls play Voice1K through Voice6K, and the seventh plays Voice1K again
        // because the counter resets after passing 5.
        switch (soundKnight)
        {
            case 0: RunSound(Voice1K); break;
            case 1: RunSound(Voice2K); break;
            case 2: RunSound(Voice3K); break;
            case 3: RunSound(Voice4K); break;
            case 4: RunSound(Voice5K); break;
            case 5: RunSound(Voice6K); break;
        }
        soundKnight++;
        if (soundKnight > 5) soundKnight = 0;
    }
    public void SoundKnightHurt() { RunSound(KnightHurt); }
    public void SoundKnightAtk() { RunSound(KnightAtk); }
    public void SoundKnightSkill1() { RunSound(KnightSkill1); }
    public void SoundKnightSkill2() { RunSound(KnightSkill2); }
    public void SoundKnightSkill3() { RunSound(KnightSkill3); }
    public void SoundKnightBlink() { RunSound(KnightBlink); }

    public void SoundKnightSpecialAtk() { RunSound(KnightSpecial); }

    public void SoundBowAtk() { RunSound(BowAtk); }
    public void SoundBowSkill1() { RunSound(BowSkill1); }
    public void SoundBowSkill2() { RunSound(BowSkill2); }
    public void SoundBowSkill3() { RunSound(BowSkill3); }
    public void SoundBowBlink() { RunSound(BowBlink); }

    public void SoundTankAtk() { RunSound(TankAtk); }
    public void SoundTankSkill1() { RunSound(TankSkill1); }
    public void SoundTankSkill2() { RunSound(TankSkill2); }
    public void SoundTankSkill3() { RunSound(TankSkill3); }
    public void SoundTankBlink() { RunSound(TankBlink); }

    private void RunSound(AudioClip _clip)
    {
        if (GameManager.key_sound == 1)
            StartCoroutine(PlaySound(_clip));
    }

    private IEnumerator PlaySound(AudioClip clip)
    {
        GameObject go = new GameObject("Audio: " + clip.name);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        go.GetComponent<AudioSource>().PlayOneShot(clip);
        // Waiting the clip length keeps the object alive until the sound ends. Each call gets its
        // own object, so sounds can overlap.
        yield return new WaitForSeconds(clip.length);
        Destroy(go);
    }
}
