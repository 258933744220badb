/*
 * Plays background music on one AudioSource and short sound effects across an array of
 * AudioSources, loading clips by path through one LoadAudioManager per path. The last element of
 * soundMgr is kept for voice clips. Effects use the other slots, picking first a slot already
 * playing the same file, then an idle slot, then, with force, the slot started longest ago.
 * Parallel arrays record each slot's file name and start time, and effect clips are cached by
 * name. Music whose clip cannot be loaded is remembered and retried from Update every 30 seconds.
 */
using UnityEngine;
using System;
using model;
using System.Collections.Generic;
using utils;




public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between retries of a music file whose clip was null in Play.
    /// </summary>
    private const float CHECK_MUSIC_TIME_INTERVAL = 30.0f;

    private readonly int audioCatchMax = 20;
    private Dictionary<string, AudioClip> audioCache;

    public AudioSource musicMgr;
    public AudioSource[] soundMgr;

    /// <summary>
    /// Play ignores a request whose name equals this, so the playing track is not restarted; Stop
    /// empties it.
    /// </summary>
    private string curMusicName=string.Empty;
    private string curSoundName=string.Empty;
    /// <summary>
    /// soundName and soundTime are indexed like soundMgr and hold the file and the Time.time of the
    /// last clip started in each slot.
    /// </summary>
    private string[] soundName;
    private float[] soundTime;
    /// <summary>
    /// Seconds a slot playing a file must run before the same file may restart it; 0 allows an
    /// immediate restart.
    /// </summary>
    public float soundWaitTime = 0.0f;
    private Dictionary<string, LoadAudioManager> loaders;
    private float lastTime;
    /// <summary>
    /// Music name whose clip was null on the last Play; empty when nothing is pending.
    /// </summary>
    private string waitMusicName;

    public AudioManager()
    {
    }

    static GameObject managerObj;
    private static string UI_PATH = "prefabs/audioManager";
    /// <summary>
    /// Creates the manager from the prefab at UI_PATH on the first call and keeps it across scene
    /// loads with DontDestroyOnLoad, so later calls return the same component.
    /// </summary>
    public static AudioManager getInstance()
    {
        if (managerObj == null)
        {
            managerObj = Instantiate(Resources.Load(UI_PATH)) as GameObject;
            DontDestroyOnLoad(managerObj);
        }
        return managerObj.GetComponent<AudioManager>();
    }

    void Awake()
    {
        // The null check keeps the arrays and dictionaries from being rebuilt; they are sized from
        // soundMgr, so it must be assigned before Awake.
        if (soundName == null)
        {
            soundName = new string[soundMgr.Length];
            soundTime = new float[soundMgr.Length];
            audioCache = new Dictionary<string, AudioClip>();
            loaders = new Dictionary<string, LoadAudioManager>();
            waitMusicName = string.Empty;
            lastTime = Time.time;
        }
    }

    /// <summary>
    /// Count of effect slots: every slot but the last, which getVoiceSoundID returns for voice.
    /// </summary>
    public int getSoundLength()
    {
        return soundMgr.Length - 1;
    }

    public int getVoiceSoundID()
    {
        return soundMgr.Length - 1;
    }

    public void Play(string fileName, bool isLoop = true)
    {
        // When the clip is null, the current track keeps playing and the name is stored for Update
        // to retry, always with looping on.
        if (!fileName.Equals(curMusicName))
        {
            AudioClip audio = getAudio("audio/music/" + fileName);
            if (audio != null)
            {
                musicMgr.Stop();
                musicMgr.clip = audio;
                musicMgr.Play();
                musicMgr.loop = isLoop;
                curMusicName = fileName;
                waitMusicName = string.Empty;
            }
            else
            {
                waitMusicName = fileName;
            }
        }

    }

    public AudioSource PlaySound(string fileName, bool force = false)
    {
        return PlaySoundDuplicate(fileName, true, force);

    }

    /// <summary>
    /// Uses only the voice slot and returns null while it is still playing; its previous clip is
    /// unloaded before the new one is assigned.
    /// </summary>
    public AudioSource PlayVoice(string fileName)
    {
        int index = getVoiceSoundID();
        AudioSource sound = soundMgr[index];
        if (sound != null && sound.isPlaying)
            return null;
        if (sound != null && sound.clip != null)
        {
            Resources.UnloadAsset(sound.clip);
        }
        AudioClip audio = null;
        audio = getAudio("audio/sound/voice/" + fileName);
		if (audio != null)
        {
            sound.Stop();
            sound.clip = audio;
            sound.Play();
        }
        return sound;
    }
    /// <summary>
    /// Example with soundWaitTime 0.5: if slot 2 started "hit" at time 10.0, a call at 10.3 returns
    /// null and a call at 10.6 restarts it in slot 2. With isReplace false, any playing duplicate
    /// returns null. With no duplicate and no idle slot, force takes getOldestSound; otherwise null
    /// is returned.
    /// </summary>
    public AudioSource PlaySoundDuplicate(string fileName, bool isReplace, bool force = false)
    {
        fileName = fileName.Replace("\\", "/");
        int index = getDuplicateSound(fileName);

        if (index < 0)
        {
            index = getFreeSound();
            if (index < 0 && !force)
                return null;
            if (index < 0)
                index = getOldestSound();
        }
        else
        {
            if (!isReplace || (Time.time - soundTime[index] < soundWaitTime))//间隔时间内启动+存在就不启动，不存在就启动
                return null;
        }

        AudioSource sound = soundMgr[index];
        AudioClip audio = null;
        // Effect clips are kept in audioCache under the normalized name, so a repeat skips
        // getAudio; Clear and quit empty it.
        if (audioCache.ContainsKey(fileName))
            audio = audioCache[fileName];
        else
        {
            audio = getAudio("audio/sound/" + fileName);
            if (audio != null)
            {
                audioCache.Add(fileName, audio);
            }
        }
        // When no clip is found, the chosen slot is returned unchanged and its name and time are
        // not updated.
        if (audio != null)
        {
            sound.Stop();
            sound.clip = audio;
            sound.Play();
            sound.volume = 0.75f;
            soundName[index] = fileName;
            soundTime[index] = Time.time;
        }
        return sound;
    }
    public void Update()
    {
        // Only one retry is made per 30-second window, and the retries end once Play succeeds and
        // empties waitMusicName.
        if (Time.time - lastTime > CHECK_MUSIC_TIME_INTERVAL)
        {
            lastTime = Time.time;
            if (!waitMusicName.Equals(string.Empty))
            {
                Play(waitMusicName);
            }
        }
    }

	public AudioClip getAudio(string path)
    {
        // One loader is kept per path and reused, and loadAudioClip is called on it every time.
        LoadAudioManager loader;
        if (loaders.ContainsKey(path))
        {
            loader = loaders[path];
        }
        else
        {
            loader = new LoadAudioManager(path);
            loaders.Add(path, loader);
        }
        AudioClip res = loader.loadAudioClip();
        if (res == null)
        {
            return null;
        }
        return res;
    }

    public void Stop()
    {
        musicMgr.Stop();
        // Clearing both names lets the same track be played again and cancels any pending retry.
        curMusicName = string.Empty;
        waitMusicName = string.Empty;

        Debug.Log("Stop background music");
    }

    public void Clear()
    {
        audioCache.Clear();
    }

    public bool isMute(bool isSound)
    {
        // The sound state is read from the first slot only, because setSoundMute applies the same
        // value to all slots.
        if (isSound)
            return soundMgr[0].mute;
        return musicMgr.mute;
    }

    public void mute(bool isMute, bool isSound)
    {
        if (isMute)
        {
            if (isSound)
                setSoundMute(true);
            else
                musicMgr.mute = true;
        }
        else
        {
            if (isSound)
                setSoundMute(false);
            else
                musicMgr.mute = false;
        }
        Debug.Log("Mute audio");
    }

    private int getFreeSound()
    {
        for (int i = 0; i < getSoundLength(); i++)
        {
            if (!soundMgr[i].isPlaying)
            {
                return i;
            }
        }
        return -1;
    }

    private int getDuplicateSound(string fileName)
    {
        for (int i = 0; i < getSoundLength(); i++)
        {
            if (soundMgr[i].isPlaying && soundName[i].Equals(fileName))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Scans the effect slots for the smallest start time; ties keep the lowest index.
    /// </summary>
    private int getOldestSound()
    {
        int oldest = 0;
        for (int i = 1; i < getSoundLength(); i++)
        {
            if (soundTime[i] < soundTime[oldest])
                oldest = i;
        }
        return oldest;
    }

    private void setSoundMute(bool isMute)
    {
        // Covers every slot, including the voice slot, and muting also stops whatever is playing.
        for (int i = 0; i < soundMgr.Length; i++)
        {
            if (isMute)
                soundMgr[i].Stop();
            soundMgr[i].mute = isMute;
        }
    }
    public void quit()
    {
        audioCache.Clear();
        // Music is left playing; only the sound slots are stopped and the effect cache emptied.
        for (int i = 0; i < soundMgr.Length; i++)
        {
            soundMgr[i].Stop();
        }
    }

    public void pause()
    {
        // Stop is used rather than Pause, so the clips do not continue from where they were.
        for (int i = 0; i < soundMgr.Length; i++)
        {
            soundMgr[i].Stop();
        }
    }

    public void resume()
    {
       
    }
}
