/*
 * Plays looping background music by track name from one persistent instance and can fade between
 * tracks. The volume is masterVolume clamped to 0..1 times the fade factor, and Update reapplies
 * it every frame and stops playback once music is switched off. PlayBGM and StopBGM cancel any
 * running cross-fade and reset the factor to 1.
 */
using System.Collections;
using UnityEngine;

// 배경음. 씬에서 bgmSource 와 tracks (AudioClip.name 으로 찾음) 를 지정한다.
public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance;

    public AudioSource bgmSource;
    public AudioClip[] tracks;
    public float masterVolume = 1f;     // 0..1

    private float fade = 1f;            // 크로스페이드 중의 볼륨 배율

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // 음악을 끄면 바로 멈춤
        if (bgmSource.isPlaying && !PlayerInfo.Instance.myData.isMusicOn)
            StopBGM();
        SetFade(fade);
    }

    public void PlayBGM(string name)
    {
        StopAllCoroutines();
        SetFade(1f);
        Play(name);
    }

    public void StopBGM()
    {
        StopAllCoroutines();
        SetFade(1f);
        bgmSource.Stop();
    }

    // 지금 곡을 seconds 의 절반 동안 줄이고, 새 곡을 나머지 절반 동안 키운다
    public void CrossFadeBGM(string name, float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(CrossFade(name, seconds * 0.5f));
    }

    IEnumerator CrossFade(string name, float half)
    {
        // If nothing is playing, from is 0, so the fade-out loop is skipped and the new track
        // starts at once.
        float from = bgmSource.isPlaying ? fade : 0f;
        for (float t = 0f; t < half && from > 0f; t += Time.deltaTime)
        {
            // With seconds 2, half is 1; at t 0.5 with fade 1, the volume factor is 0.5.
            SetFade(from * (1f - t / half));
            yield return null;
        }
        SetFade(0f);
        Play(name);
        for (float t = 0f; t < half; t += Time.deltaTime)
        {
            SetFade(t / half);
            yield return null;
        }
        SetFade(1f);
    }

    void Play(string name)
    {
        // With music off, the source stays silent, though CrossFade's fade-in loop still runs.
        if (!PlayerInfo.Instance.myData.isMusicOn)
            return;

        AudioClip clip = System.Array.Find(tracks, c => c != null && c.name == name);
        if (clip == null)
        {
            Debug.Log("BGMManager: no track " + name);
            return;
        }
        bgmSource.clip = clip;
        bgmSource.loop = true;
        bgmSource.Play();
    }

    void SetFade(float value)
    {
        fade = value;
        bgmSource.volume = Mathf.Clamp01(masterVolume) * fade;
    }
}
