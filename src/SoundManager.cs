/*
 * Plays sound effects and background music from one persistent object, picking each clip from
 * listSound by the integer value of a SoundType. Effects rotate through the effect sources so
 * several can overlap, while music uses two sources: listAudio[0] is the audible track and
 * listAudio[1] the incoming one during a crossfade. Calls that start a fade only set a flag and a
 * duration, and FixedUpdate then moves volumes each physics step. The three fades share timeCur
 * and timeFade, so starting one while another runs restarts the other's timing too.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The order of these members matters because each value's integer is used as an index into
/// listSound, so inserting or reordering one changes which clip plays.
/// </summary>
public enum SoundType {
    Music,
    Music2,
    Bouton,
    JumpAnimal,
    Bounce,
    Boom,
    Collectible,
    StarA,
    Bonus,
    NewStateSurvival,
    Malus,
    Glace,
    Coin,
    TapPaparazzi,
    NewRecord,
    NotMoney,
    Buy,
    Achievement,
    Gameover,
    Yeah,
    StarB,
    StarC,
    Photo,
    Lion,
    Lock
}

public class SoundManager : MonoBehaviour {
    public List<AudioClip> listSound;
    public AudioSource[] listAudio = new AudioSource[2];
    public AudioSource[] effect = new AudioSource[5];
    public bool noSound;

    private static SoundManager instance;
    /// <summary>
    /// Next slot in effect to use; with 5 sources the sixth sound wraps back to slot 0 and replaces
    /// whatever it was playing.
    /// </summary>
    int effectCur = 0;
    private bool fade2Music;
    private bool fadeStop;
    private bool fadePlay;

    private float timeCur;
    private float timeFade;

    private SoundManager() { }

    public static SoundManager Instance {
        get {
            return instance;
        }
    }
    void Awake() {
        // The first instance is kept and any later copy destroys itself and its GameObject, so
        // Instance always points at the survivor.
        if (instance != null && instance != this) {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(instance);
    }

    public void playSound(SoundType clip) {        
        // Effects need both the sound and sfxGame settings; noSound is not checked here, unlike
        // the music calls.
        if (!SaveManager.Instance.sound || !SaveManager.Instance.sfxGame) {
            return;
        }
        effect[effectCur].clip = listSound[(int)clip];
        effect[effectCur].Play();
        effectCur++;
        if (effectCur >= effect.Length) {
            effectCur = 0;
        }
    }

    public void playMusic(SoundType clip, float fade = 0) {
        if (!SaveManager.Instance.music || noSound || !SaveManager.Instance.sfxGame) {
            return;
        }
        // A zero fade starts at full volume right away, otherwise the track starts silent and
        // FixedUpdate raises it over fade seconds.
        if (fade == 0) { //normal
            listAudio[0].volume = 1;
            listAudio[0].clip = listSound[(int)clip];
            listAudio[0].Play();
        } else { //fade in
            timeCur = 0;
            timeFade = fade;
            fadePlay = true;
            listAudio[0].volume = 0;
            listAudio[0].clip = listSound[(int)clip];
            listAudio[0].Play();
        }
    }
    
    /// <summary>
    /// The new clip starts silent on listAudio[1]; when the crossfade ends FixedUpdate swaps the
    /// sources, so the new track ends up in listAudio[0].
    /// </summary>
    public void playFade2Music(SoundType clip, float fade = 1.5f) {
        if (!SaveManager.Instance.music || noSound || !SaveManager.Instance.sfxGame) {
            return;
        }
        timeCur = 0;
        timeFade = fade;
        fade2Music = true;
        listAudio[1].volume = 0;
        listAudio[1].clip = listSound[(int)clip];
        listAudio[1].Play();
    }

    public void stopMusic(float fade = 0) {
        listAudio[1].Stop();
        // With a positive fade listAudio[0] keeps playing until FixedUpdate brings its volume to
        // zero and stops it.
        if (fade > 0) { //fade out
            fadeStop = true;
            timeCur = 0;
            timeFade = fade;
        } else { //normal
            if (listAudio[0].clip != null) {
                listAudio[0].Stop();
            }
        }
    }
    public void pauseMusic() {
        if (!SaveManager.Instance.music || noSound) {
            return;
        }
        if (listAudio[0].clip != null) {
            listAudio[0].Pause();
        }
    }
    public void resumeMusic() {
        if (!SaveManager.Instance.music || noSound || !SaveManager.Instance.sfxGame) {
            return;
        }
        if (listAudio[0].clip != null) {
            listAudio[0].Play();
        }
    }
    public void vibrate() {
        if (SaveManager.Instance.vibration)
        Handheld.Vibrate();
    }

    public void FixedUpdate() {
        float ratio;
        //FADE2
        if (fade2Music) {
            timeCur += Time.fixedDeltaTime;
            // Once timeCur passes timeFade the ratio is set to exactly 1, which is what the
            // equality test below relies on. Example: fade 1.5 after 0.6 s gives ratio 0.4, so the
            // old track plays at 0.6 and the new one at 0.4.
            if (timeCur > timeFade) {
                ratio = 1f;
            } else {
                ratio = timeCur / timeFade;
            }

            listAudio[0].volume = (1f - ratio);
            listAudio[1].volume = (ratio);

            // Swapping keeps the audible track in listAudio[0], the source that pause, resume and
            // stop act on.
            if (ratio == 1f) {//Fade finie, swap 1-2
                listAudio[0].Stop();
                AudioSource m = listAudio[0];
                listAudio[0] = listAudio[1];
                listAudio[1] = m;
                fade2Music = false;
            }
        }
        //FADESTOP
        if (fadeStop) {
            timeCur += Time.fixedDeltaTime;
            // Clamping to exactly 0 lets the check below stop the source and end the fade.
            if (timeCur > timeFade) {
                ratio = 0f;
            } else {
                ratio = 1f - (timeCur / timeFade);
            }
            listAudio[0].volume = (ratio);
            if (ratio == 0f) {
                listAudio[0].Stop();
                fadeStop = false;
            }
        }

        //FADEPLAY
        if (fadePlay) {
            timeCur += Time.fixedDeltaTime;
            if (timeCur > timeFade) {
                ratio = 1f;
            } else {
                ratio = timeCur / timeFade;
            }
            listAudio[0].volume = (ratio);
            if (ratio == 1f) {
                fadePlay = false;
            }
        }

    }
}
