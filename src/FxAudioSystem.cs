using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using System.Threading;

//音效系统，不仅仅管理音效，还包括震动；
//建议不在此类播放音效，通过events派送出播放音效事件给observer播放
public class FxAudioSystem
{
    private AudioSource _bgAudio;
    private AudioSource[] _allEffectAudio;
    private HallProxy hallProxy;

    private static bool breakMusciList;
    private Coroutine _bgListRoutine;
    private static FxAudioSystem instance = null;
    public static FxAudioSystem Instance
    {
        get
        {
            return instance ?? (instance = new FxAudioSystem());
        }
    }

    public FxAudioSystem()
    {
        var child = GameMgr.Instance.transform.Find("FxAudioSystem");
        _bgAudio = child.GetComponent<AudioSource>();
        _allEffectAudio = new AudioSource[child.childCount];
        for (var i = 0; i < _allEffectAudio.Length; i++)
            _allEffectAudio[i] = child.GetChild(i).GetComponent<AudioSource>();

        hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        VoiceSwitch = hallProxy.VoiceSwitch;
    }
    //是否震动；
    public bool VibrateSwitch
    {
        get
        {
            return hallProxy.VibrateSwitch;
        }
        set
        {
            hallProxy.VibrateSwitch = value;
            hallProxy.SavePlayerPrefs("VRBIATE_SWITCH");
            Vibrate();
        }
    }

    public AudioSource BgAudioSource
    {
        get
        {
            return _bgAudio;
        }
    }

    public bool VoiceSwitch
    {
        get
        {
            return hallProxy.VoiceSwitch;
        }
        //是否静音，直接控制音量；
        set
        {
            hallProxy.VoiceSwitch = value;

            if (value)
            {
                _bgAudio.volume = 1;
                lock (_allEffectAudio)
                    foreach (var tmp in _allEffectAudio)
                        tmp.volume = 0.65f;
            }
            else
            {
                _bgAudio.volume = 0;
                lock (_allEffectAudio)
                    foreach (var tmp in _allEffectAudio)
                        tmp.volume = 0;
            }

            hallProxy.SavePlayerPrefs("VOICE_SWITCH");
        }
    }
    //背景音量
    public float BgAudiovolume
    {
        get
        {
            return _bgAudio.volume;
        }
        set
        {
            if (value > 1f || value < 0f) throw new ArgumentException("音量无法设置为：" + value);
            //如果静音打开将无效果。
            if (_bgAudio.volume <= 0) return;
            _bgAudio.volume = value;
        }
    }

    //音效音量
    public float effectAudiovolume
    {
        get
        {
            return _allEffectAudio[0].volume;
        }
        set
        {
            if (value > 1f || value < 0f) throw new ArgumentException("音量无法设置为：" + value);
            lock (_allEffectAudio)
            {
                //如果静音打开将无效果。
                if (_allEffectAudio[0].volume <= 0) return;
                foreach (var tmp in _allEffectAudio)
                    tmp.volume = value;
            }
        }
    }


    /// <summary>
    /// 播放背景音乐，只需要指定需要播放那首音乐，其他不用关心；
    /// 该方法尽可能的做到分配内存的同时不影响程序的效率，速度是非常快的；
    /// 也尽量做到了在一个地方修改播放音频的形式；
    /// </summary>
    /// <param name="clip">音频剪辑</param>
    public void SetBGMusic(AudioClip clip, bool loop = true)
    {
        breakMusciList = true;
        _bgAudio.clip = clip;
        _bgAudio.loop = loop;
        _bgAudio.Play();
    }

    public void SetBGMusic(AudioClip[] clip, bool loop = true)
    {
        breakMusciList = false;
        if (_bgListRoutine != null) GameMgr.Instance.StopCoroutine(_bgListRoutine);
        _bgListRoutine = GameMgr.Instance.StartCoroutine(PlayBGMusciList(clip, loop));
    }

    IEnumerator PlayBGMusciList(AudioClip[] clip, bool loop)
    {
        float elapsed = 0;
        do
        {
            foreach (var c in clip)
            {
                elapsed = 0;
                _bgAudio.clip = c;
                _bgAudio.Play();
                while (elapsed < c.length)
                {
                    yield return new WaitForSeconds(1);
                    elapsed++;
                    if (breakMusciList) yield break;
                }
            }
            yield return null;
            if (breakMusciList) yield break;
        } while (loop);
    }

    /// <summary>
    /// 播放手机震动
    /// </summary>
    public void Vibrate()
    {
        if (!hallProxy.VibrateSwitch)
            return;
#if UNITY_EDITOR
        //只有手机才有震动
        return;
#endif
        Handheld.Vibrate();
    }

    /// <summary>
    /// 播放音效的方式：我们只需要指定那些音频需要播放即可，其他中间过程不让其他程序修改；
    /// 目前想到的播放音效形式，尽可能的做到分配内存的同时不影响程序的效率，速度是非常快的；
    /// 也尽量做到了在一个地方修改播放音频的形式；
    /// </summary>
    /// <param name="clip">音效剪辑</param>
    public void PlayAudio(AudioClip clip)
    {
        for (int i = 0; i < _allEffectAudio.Length; i++)
        {
            if (_allEffectAudio[i].isPlaying)
            {
                if (i != _allEffectAudio.Length - 1) continue;
                _allEffectAudio[i].clip = clip;
                _allEffectAudio[i].Play();
                break;
            }
            _allEffectAudio[i].clip = clip;
            _allEffectAudio[i].Play();
            break;
        }
    }

    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    /// <param name="id">特效id</param>
    /// <param name="specific">特效所在直角坐标</param>
    public void PlayBoomEffect(string id, Vector3 specific)
    {
        GameObject fx = ResourceManager.Instance.Pop(id);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.position = specific;
        Timer.Instance.AddScaleTimer(0, 1, 1, (i) => { ResourceManager.Instance.Push(fx); });
    }
    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    /// <param name="id">特效id</param>
    /// <param name="specific">特效所在直角坐标</param>
    /// <param name="eul">特效的欧拉角</param>
    public void PlayBoomEffect(string id, Vector3 specific, Vector3 eul)
    {
        GameObject fx = ResourceManager.Instance.Pop(id);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.position = specific;
        fx.transform.eulerAngles = eul;
        Timer.Instance.AddScaleTimer(0, 1, 2, (i) => { ResourceManager.Instance.Push(fx); });
    }

    public void PlayBoomEffect(string id, Vector3 specific, Quaternion qua)
    {
        GameObject fx = ResourceManager.Instance.Pop(id);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.position = specific;
        fx.transform.rotation = qua;
        Timer.Instance.AddScaleTimer(0, 1, 2, (i) => { ResourceManager.Instance.Push(fx); });
    }

    public void PlayBoomEffect(string id, Transform effectParent)
    {
        GameObject fx = ResourceManager.Instance.Pop(id);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.SetParent(effectParent, false);
        fx.transform.localPosition = Vector3.zero;
        Timer.Instance.AddScaleTimer(0, 1, 2, (i) => { ResourceManager.Instance.Push(fx); });
    }

    /// <summary>
    /// 播放指定特效
    /// </summary>
    /// <param name="id">特效id</param>
    /// <param name="specific">坐标</param>
    /// <param name="qua">角度</param>
    /// <param name="playTime">播放时间</param>
    /// <param name="sca">大小</param>
    public void PlayEffect(string id, Vector3 specific, Quaternion qua, float playTime, float sca)
    {
        GameObject fx = ResourceManager.Instance.Pop(id);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.position = specific;
        fx.transform.rotation = qua;
        fx.transform.localScale = sca * Vector3.one;
        Timer.Instance.AddScaleTimer(0, 1, playTime, (i) => { ResourceManager.Instance.Push(fx); });
    }

    public void PlayEffectPoolGame(string id, Vector3 specific, Quaternion qua, float playTime, float sca,PoolContorller pool)
    {
        GameObject fx = pool.GetObject(id, false);
        if (null == fx) throw new NullReferenceException("特效ID错误,无法播放特效");
        fx.transform.position = specific;
        fx.transform.rotation = qua;
        fx.transform.localScale = sca * Vector3.one;
        Timer.Instance.AddScaleTimer(0, 1, playTime, (i) => { pool.Recycle(fx,false); });
    }

}
