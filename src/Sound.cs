using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music (one track at a time) and the effects through AudioSource components on a
/// persistent "Sound" object. Clips are loaded by name from Resources/Sounds, or from a slot's
/// asset bundle. Volume and BgVolume are the player's settings (0 is mute), kept in PlayerPrefs
/// under the keys UserInfoManager reads; ChangeVolume scales a playing sound by a factor on top.
/// </summary>
public static class Sound
{
    private const string PATH = "Sounds/";

    private static GameObject root;
    private static AudioSource ownBg;
    private static AudioSource bgSource;
    private static float bgFactor = 1f;
    private static readonly List<AudioSource> effects = new List<AudioSource>();
    private static readonly Dictionary<AudioSource, float> effectFactor = new Dictionary<AudioSource, float>();

    /// <summary>
    /// Effect volume setting, 0 to 1, kept in whole percent under "SoundVolume"; full when unset.
    /// </summary>
    public static float Volume
    {
        get { return PlayerPrefs.GetInt("SoundVolume", 100) / 100f; }
        set
        {
            PlayerPrefs.SetInt("SoundVolume", Mathf.RoundToInt(value * 100));
            foreach (var source in effects)
            {
                if (source != null)
                    source.volume = value * effectFactor[source];
            }
        }
    }

    /// <summary>
    /// Music volume setting, 0 to 1, kept in whole percent under "AudioVolume"; full when unset.
    /// </summary>
    public static float BgVolume
    {
        get { return PlayerPrefs.GetInt("AudioVolume", 100) / 100f; }
        set
        {
            PlayerPrefs.SetInt("AudioVolume", Mathf.RoundToInt(value * 100));
            ApplyBgVolume();
        }
    }

    private static GameObject Root
    {
        get
        {
            if (root == null)
            {
                root = new GameObject("Sound");
                Object.DontDestroyOnLoad(root);
                effects.Clear();
                effectFactor.Clear();
                ownBg = null;
                bgSource = null;
            }
            return root;
        }
    }

    /// <summary>
    /// The name a sound is known by: the clip's name without folder or extension, so "a/b.mp3"
    /// and "b" name the same sound.
    /// </summary>
    private static string NameOf(string name)
    {
        return string.IsNullOrEmpty(name) ? name : System.IO.Path.GetFileNameWithoutExtension(name);
    }

    private static string NameOf(AudioClip clip)
    {
        return clip == null ? null : NameOf(clip.name);
    }

    private static AudioClip Load(string name)
    {
        return Resources.Load<AudioClip>(PATH + name);
    }

    private static AudioClip Load(string assetName, string name)
    {
        return AssetBundleManager.singleton.GetAsset<AudioClip>(assetName, PATH + name);
    }

    #region Effects
    public static void Play(string name, bool loop = false)
    {
        Play(Load(name), loop);
    }

    public static void Play(string assetName, string name, bool loop = false)
    {
        Play(Load(assetName, name), loop);
    }

    /// <summary>
    /// Plays on an idle effect source, or on a new one when all are busy.
    /// </summary>
    public static void Play(AudioClip clip, bool loop = false)
    {
        if (clip == null)
            return;

        GameObject go = Root;
        AudioSource source = effects.Find(s => s != null && !s.isPlaying);
        if (source == null)
        {
            source = go.AddComponent<AudioSource>();
            effects.Add(source);
        }
        effectFactor[source] = 1f;
        source.clip = clip;
        source.loop = loop;
        source.volume = Volume;
        source.Play();
    }

    /// <summary>
    /// Stops every playing effect of that name.
    /// </summary>
    public static void Stop(string name)
    {
        name = NameOf(name);
        foreach (var source in effects)
        {
            if (source != null && source.isPlaying && NameOf(source.clip) == name)
                source.Stop();
        }
    }

    /// <summary>
    /// Stops all effects; the music goes on.
    /// </summary>
    public static void Stop()
    {
        foreach (var source in effects)
        {
            if (source != null)
                source.Stop();
        }
    }
    #endregion

    #region Music
    public static void PlayBg(string name, bool loop = true)
    {
        PlayBg(Load(name), loop);
    }

    public static void PlayBg(string assetName, string name, bool loop = true)
    {
        PlayBg(Load(assetName, name), loop);
    }

    public static void PlayBg(AudioClip clip, bool loop = true)
    {
        if (clip == null)
            return;

        GameObject go = Root;
        if (ownBg == null)
            ownBg = go.AddComponent<AudioSource>();
        ownBg.clip = clip;
        PlayBg(ownBg, loop);
    }

    /// <summary>
    /// Makes the given source the music, stopping the one before it.
    /// </summary>
    public static void PlayBg(AudioSource source, bool loop = true)
    {
        if (source == null)
            return;

        if (bgSource != null && bgSource != source)
            bgSource.Stop();

        bgSource = source;
        bgFactor = 1f;
        bgSource.loop = loop;
        ApplyBgVolume();
        bgSource.Play();
    }

    public static void StopBg()
    {
        if (bgSource != null)
            bgSource.Stop();
    }

    public static void PauseBg()
    {
        if (bgSource != null)
            bgSource.Pause();
    }

    /// <summary>
    /// Goes on from where PauseBg left the music, at full volume again.
    /// </summary>
    public static void ResumeBg()
    {
        if (bgSource == null)
            return;

        bgFactor = 1f;
        ApplyBgVolume();
        bgSource.UnPause();
    }

    public static string GetBgName()
    {
        return bgSource == null ? null : NameOf(bgSource.clip);
    }

    /// <summary>
    /// The factor ChangeVolume last set on the music, 1 after PlayBg or ResumeBg.
    /// </summary>
    public static float GetBgVolume()
    {
        return bgFactor;
    }
    #endregion

    /// <summary>
    /// Scales the music (name null) or the effects of that name by volume, 0 to 1, on top of the
    /// settings.
    /// </summary>
    public static void ChangeVolume(float volume, string name = null)
    {
        volume = Mathf.Clamp01(volume);
        if (name == null)
        {
            bgFactor = volume;
            ApplyBgVolume();
            return;
        }

        name = NameOf(name);
        foreach (var source in effects)
        {
            if (source != null && NameOf(source.clip) == name)
            {
                effectFactor[source] = volume;
                source.volume = Volume * volume;
            }
        }
    }

    private static void ApplyBgVolume()
    {
        if (bgSource != null)
            bgSource.volume = BgVolume * bgFactor;
    }
}
