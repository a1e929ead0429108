/*
 * A singleton, set in Awake, that plays named clips through one shared AudioSource, so each Play
 * replaces the clip already playing; StopplayOne stops it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理：按名字播放音效
/// </summary>
public class SoundManager : MonoBehaviour
{
    #region 变量
    public static SoundManager _instance;
    public AudioSource audioSource;
    public List<AudioClip> clips;
    #endregion

    #region 事件
    void Awake()
    {
        _instance = this;
    }
    #endregion

    #region 方法
    /// <summary>
    /// mode "2D" plays flat; left out, the sound is placed at position.
    /// </summary>
    public void Play(string name, Vector3 position, string mode = "3D")
    {
        AudioClip clip = clips.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("没有音效:" + name);
            return;
        }
        // Any mode other than "2D" is fully 3D and moves the source to position; "2D" leaves the
        // position alone.
        audioSource.spatialBlend = mode == "2D" ? 0 : 1;
        if (mode != "2D") audioSource.transform.position = position;
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void StopplayOne()
    {
        audioSource.Stop();
    }
    #endregion
}
