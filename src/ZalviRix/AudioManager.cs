/*
 * Plays one looping background-music event and fires one-shot interface sounds. Two FMOD
 * parameters on that event select the chapter and day or night, and the sound is picked from a
 * MusicType or an int. Awake keeps a single instance. Init must run first, because it fetches the
 * StudioEventEmitter on the same GameObject that every music method uses. Music and effects each
 * have their own mute flag. The music setters still record the requested values while muted so
 * they can be resent later, and the effect calls simply return while muted.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using UnityEngine.Networking;

namespace ZalviRix
{
//音效枚举
public enum MusicType
{
    /// <summary>
    /// NOT_SET has no case in the MusicType overload of PlayUiSound, so it only sounds through the
    /// int overload as value 0.
    /// </summary>
    NOT_SET = 0,//非音效
    CLICK_POP,  //点击书，阅读，开门，医院门铃
    CLICK_CLOSE,//点击玻璃关闭
    BUILDING_LEVEL_ONE,//建筑升级
    ACHIEVE_GET,//获得成就
    USE_MAGIC,//触发魔法
    BOOK_AND_SETTING,//书相关，关闭书籍，拿起设置，拿起时间流转机，拿起学多门课
    /// <summary>
    /// OPEN_LIFT has no case in either PlayUiSound overload, so requesting it plays nothing.
    /// </summary>
    OPEN_LIFT,//听到了诊所的电梯
    BUILDING_CLICK,
    BIG_BTN,
    HOME_PAGE_PRESS_BTN,
    BUTTON_ENTER,
}

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    /// <summary>
    /// Only Awake assigns the backing field; assignments through this setter are discarded.
    /// </summary>
    public static AudioManager Instance 
    {
        get { return instance; }
        set { }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // DestroyImmediate(this) removes only this component from a duplicate manager, leaving
            // its GameObject in place.
            DestroyImmediate(this);
        }

    }

    [SerializeField, FMODUnity.EventRef] public string bgmMaster= "event:/bgm/bgmMaster";

    [SerializeField, FMODUnity.EventRef] public string clickCommon = "event:/ui/click_common";
    [SerializeField, FMODUnity.EventRef] public string clickInspire = "event:/ui/click_inspire";




    //UI音效目录，
    [SerializeField, FMODUnity.EventRef] public string clickPaper = "event:/ui/ui_click_papers";
    [SerializeField, FMODUnity.EventRef] public string clickPop = "event:/ui/ui_click_common";
    [SerializeField, FMODUnity.EventRef] public string clickClose = "event:/ui/ui_click_close";
    [SerializeField, FMODUnity.EventRef] public string buidingSet = "event:/ui/building_set";
    [SerializeField, FMODUnity.EventRef] public string achievement = "event:/ui/achievement";

    //魔法音效目录 
    [SerializeField, FMODUnity.EventRef] public string magicStartCommon = "event:/sfx/magic_start";


    //播放状态
    public int currentMuxicIdx =0;//当前bgm播放的音效 ，注意这个对应的是bgm里音效的parameter数值，而不是方法里的那个
    /// <summary>
    /// Sent as the emitter's "dayNight" parameter; kept so UpdateMusicState can resend it when the
    /// shield is lifted.
    /// </summary>
    public int currentDayNight=0;

    //音效开关
    public bool isSoundEffectMute = false;
    public bool isSoundMusicMute = false;

    //音效控制器
    public EventInstance playerState;

    //FMOD音效管理器;
    FMODUnity.StudioEventEmitter bgmEmitter;


    //bgm开始播放//初始化
    public void Init() 
    {
        // Needs a StudioEventEmitter on this GameObject; the event path is set before SetBgmIdx so
        // its first Play starts the music event.
        bgmEmitter = gameObject.GetComponent<FMODUnity.StudioEventEmitter>();
        bgmEmitter.Event = bgmMaster;
        SetBgmIdx(LevelManager.Instance.CurrentLevel);
        SetDayNight(currentDayNight);
    }
    public void SetBgmIdx(int idx)//设置当前播放的bgm音效。
    {
        currentMuxicIdx = idx;
        // The index is stored before the mute check, so a muted call still records the latest
        // request.
        if (isSoundMusicMute) return;

        if (bgmEmitter == null) return;

        // Playback starts lazily, so the first unmuted index change also starts the music.
        if (!bgmEmitter.IsPlaying()) bgmEmitter.Play();

        bgmEmitter.SetParameter("bgmIdx", idx);
    }
    public void SetDayNight(int idx)
    {
        currentDayNight = idx;
        if (isSoundMusicMute) return;

        // Unlike SetBgmIdx there is no emitter null check here, so Init must have run before this
        // is called.
        bgmEmitter.SetParameter("dayNight", idx);
    } 

    //指定相关音效
    //通过名字去找到对应的event,操作
    public void CommonOneShot(string eventName,bool stop = false)
    {
        // A fresh instance is created on every call and released, so FMOD frees it once it has
        // played; with stop true it is stopped at once without having been started.
        playerState = RuntimeManager.CreateInstance(eventName);
        if (!stop) 
        {
            playerState.start();
            playerState.release();
            return;
        } 
        playerState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        playerState.release();
    }

    //播放某种类型的音效
    public void PlayUiSound(int idx) //UI音效
    {
        if (isSoundEffectMute) return;

        // Int overload: 0 plays clickCommon, 1 plays clickInspire, and any other value is silent.
        // For 1 this differs from the enum overload, which plays clickPop for CLICK_POP.
        if (idx ==(int) MusicType.NOT_SET) //0
        {
            CommonOneShot(clickCommon);
        }
        else if (idx == (int)MusicType.CLICK_POP)//1
        {
            CommonOneShot(clickInspire);
        }
    }
    public void PlayUiSound(MusicType inType) //UI音效
    {
        if (isSoundEffectMute) return;

        switch (inType)
        {
            case MusicType.BOOK_AND_SETTING:
                CommonOneShot(clickPaper);
                break;
            case MusicType.CLICK_POP:
                CommonOneShot(clickPop);
                break;
            case MusicType.CLICK_CLOSE:
                CommonOneShot(clickClose);
                break;
            case MusicType.BUILDING_LEVEL_ONE:
                CommonOneShot(buidingSet);
                break;
            case MusicType.ACHIEVE_GET:
                CommonOneShot(achievement);
                break;

            case MusicType.USE_MAGIC:
                CommonOneShot(magicStartCommon);
                break;
        }

    }

    //控制音效开关
    //打开和关闭音效
    public void OpenSoundEffect() 
    {
        // Only gates later PlayUiSound calls; sounds already started keep playing.
        isSoundEffectMute = false;
    }
    public void CloseSoundEffect()
    {
        isSoundEffectMute = true;
    } 

    //打开和关闭音乐
    public void OpenSoundMusic() 
    {
        isSoundMusicMute = false;
        // Resumes with the chapter read from LevelManager rather than the stored currentMuxicIdx,
        // and resends the stored day/night.
        SetBgmIdx (LevelManager.Instance.CurrentLevel);
        SetDayNight(currentDayNight);
    }
    public void CloseSoundMusic()
    {
        isSoundMusicMute = true;
        bgmEmitter.Stop();
    }

    //切换状态
    public void UpdateMusicState(bool isShieldSound)
    {
        // A shield separate from the user's music mute. It stops the emitter without touching
        // isSoundMusicMute, so passing false later restarts the music only if the user has not
        // muted it.
        if (isShieldSound)//静音
        {
            bgmEmitter.Stop();
        }
        else //放音乐
        {    
            //播放音乐
            if (!isSoundMusicMute)
            {
               SetBgmIdx(LevelManager.Instance.CurrentLevel);
               SetDayNight(currentDayNight);
            }
        }
    }
}
}
