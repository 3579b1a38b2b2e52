/*
 * Plays background music through the main camera's AudioSource and one-shot effect clips, and
 * keeps an on/off sound switch in PlayerPrefs. Awake stores the static instance and reads the
 * saved switch. Start creates the rate-limit list and settles the mute state through
 * SwitchMuteState, after which isPlayMusic is true while sound is off. PlayEffectSound sends clips
 * registered with AddClipPlaySpacing through LimitedPlay, which uses up a per-clip ready flag that
 * Update sets again once the clip's spacing time has passed. ChangeBgm swaps or silences the
 * looping background track, but only while sound is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake with no check for an existing instance, so Instance returns whichever
    /// AudioManager woke last, and null before any has woken.
    /// </summary>
    private static AudioManager _instance;

    /// <summary>
    /// Rate-limit entry for one clip. SpacingTime is the minimum interval in seconds. Time is the
    /// Time.time of the last re-arm by Update. IfPlay is the ready flag that LimitedPlay clears
    /// when it plays.
    /// </summary>
    public class VoiceLimitation
    {
        public AudioClip Clip { get; set; }
        public float SpacingTime { get; set; }
        public float Time { get; set; }
        public bool IfPlay { get; set; }
    }

    public static AudioManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool isPlayMusic;
    [HideInInspector]
    public bool isMuteBgm;
    public AudioSource bgmAudioSource;
    public AudioClip bossBgm;
    public AudioClip mainBgm;
    public AudioClip shopBgm;

    public AudioClip bombClip;

    public AudioClip FuseClip;

    [HideInInspector]
    public int ifMute = 0;

    int HitClipIndex = 0;

    /// <summary>
    /// Created in Start, so AddClipPlaySpacing throws if called before Start, and PlayEffectSound
    /// before Start plays every clip without limit.
    /// </summary>
    List<VoiceLimitation> clipTimePlayArr;

    void Awake()
    {
        _instance = this;
        // The stored value 0 or a missing key means sound on. Until Start, isPlayMusic is true when
        // sound is on; Start's SwitchMuteState turns it into the muted flag.
        this.isPlayMusic = PlayerPrefs.GetInt("isPlayMusic", 0) == 0;
        // Needs a camera tagged MainCamera that carries an AudioSource; any source assigned in the
        // Inspector is replaced here.
        bgmAudioSource = Camera.main.GetComponent<AudioSource>();

        bgmAudioSource.loop = true;

        DoMute();
    }

    /// <summary>
    /// After Start, true while sound is switched off.
    /// </summary>
    public bool IsMute
    {
        get
        {
            return isPlayMusic;
        }
    }

    // Use this for initialization
    void Start()
    {
        FuseClip = Resources.Load<AudioClip>("AudioClips/Fuse");
        clipTimePlayArr = new List<VoiceLimitation>();
        // Passes the sound-on value read in Awake. This turns isPlayMusic into the muted flag,
        // writes the same preference back and starts or pauses the music to match.
        SwitchMuteState(isPlayMusic);
    }

    // Update is called once per frame
    void Update()
    {
        if (clipTimePlayArr == null)
        {
            return;
        }

        for (int i = 0; i < clipTimePlayArr.Count; i++)
        {
            // Re-arms a spent entry once more than SpacingTime has passed since its last re-arm,
            // not since its last play. Example with spacing 0.5: an entry added with Time 0 and
            // played at 2.0 is re-armed on the next frame (2.0 - 0 > 0.5) with Time 2.0. If it is
            // played again at 2.1, it stays spent until Time.time passes 2.5.
            if (clipTimePlayArr[i].IfPlay == false && (Time.time - clipTimePlayArr[i].Time) > clipTimePlayArr[i].SpacingTime)
            {
                clipTimePlayArr[i].Time = Time.time;
                clipTimePlayArr[i].IfPlay = true;
            }
        }
    }

    //开启/关闭音乐
    public void SwitchMuteState(bool isOn)
    {
        // isOn true means sound on, so isPlayMusic becomes false and 0 is stored. isOn false
        // stores 1 and makes isPlayMusic true.
        isPlayMusic = !isOn;
        PlayerPrefs.SetInt("isPlayMusic", isOn ? 0 : 1);
        DoMute();
    }

    /// <summary>
    /// 是否关闭音乐
    /// </summary>
    void DoMute()
    {
        if (isPlayMusic)
        {
            bgmAudioSource.Pause();
        }
        else
        {
            bgmAudioSource.Play();
        }
    }

    public void PlayEffectSound(AudioClip clip)
    {
        if (isPlayMusic == true)
            return;
        // Registered clips go through LimitedPlay and may be dropped. Unregistered clips always
        // play as a one-shot at (0, 0, -10) with volume 1.
        if (clipTimePlayArr != null && -1 != clipTimePlayArr.FindIndex(x => x.Clip == clip))
        {
            LimitedPlay(clip, clipTimePlayArr.FindIndex(x => x.Clip == clip));
        }
        else
        {
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, -10), 1);
        }
    }

    /// <summary>
    /// 改变背景音乐
    /// </summary>
    /// <param name="bgm"></param>
    /// <param name="bgmIsMute"></param>
    public void ChangeBgm(AudioClip bgm, bool bgmIsMute = true, float volume=1f)
    {
        // While sound is off the whole call is ignored, including the isMuteBgm update.
        if (isPlayMusic == false)
        {
            isMuteBgm = bgmIsMute;
            if (isMuteBgm == false)
            {
                if (bgmAudioSource.clip != bgm)
                {
                    bgmAudioSource.clip = bgm;
                }
                bgmAudioSource.mute = false;
                bgmAudioSource.loop = true;
                bgmAudioSource.volume = volume;
                bgmAudioSource.Play();
            }
            else
            {
                // bgmIsMute defaults to true, so a call with only a clip silences the track
                // instead of switching to it.
                bgmAudioSource.Stop();
                bgmAudioSource.loop = false;
                bgmAudioSource.volume = 0;
                bgmAudioSource.mute = true;
            }
        }
    }

    /// <summary>
    /// 声音播放限制
    /// </summary>
    /// <param name="clip">限制的声音</param>
    /// <param name="index">限制的声音在列表中的编号</param>
    void LimitedPlay(AudioClip clip, int index)
    {
        // A spent entry drops the call rather than queuing it; Update re-arms it later.
        if (clipTimePlayArr[index].IfPlay)
        {
            clipTimePlayArr[index].IfPlay = false;
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, -10));
        }
    }

    /// <summary>
    /// 添加音效播放间隔到列表中
    /// </summary>
    /// <param name="clip">添加的声音</param>
    /// <param name="time">设置音效播放时间间隔</param>
    public void AddClipPlaySpacing(AudioClip clip, float time)
    {
        // A clip that is already registered keeps its first spacing, and the new time is ignored.
        if (clipTimePlayArr.FindIndex(x => x.Clip == clip) < 0)
        {
            VoiceLimitation voice = new VoiceLimitation();

            voice.Clip = clip;
            voice.SpacingTime = time;
            // Time 0 and IfPlay true let the first play through at once.
            voice.Time = 0;
            voice.IfPlay = true;

            clipTimePlayArr.Add(voice);
        }
    }

    bool isPlayHit = true;

    /// <summary>
    /// Flips HitClipIndex between 0 and 1 and leaves any other value as it is; isPlayHit is set to
    /// true either way.
    /// </summary>
    void ChangeisPlayHit()
    {
        if (HitClipIndex == 0)
        {
            HitClipIndex = 1;
        }
        else if (HitClipIndex == 1)
        {
            HitClipIndex = 0;
        }
        isPlayHit = true;
    }
}
