/*
 * Plays one-shot sound effects by clip name through one persistent instance; the first
 * AudioManager to wake survives scene loads and later copies destroy themselves.
 */
using UnityEngine;

// 효과음. 씬에서 sfxSource 와 clips (AudioClip.name 으로 찾음) 를 지정한다.
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource sfxSource;
    public AudioClip[] clips;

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

    public void PlaySFX(string name)
    {
        if (!PlayerInfo.Instance.myData.isSoundOn)
            return;

        // Takes the first exact name match and skips null entries; a missing name only logs.
        AudioClip clip = System.Array.Find(clips, c => c != null && c.name == name);
        if (clip == null)
        {
            Debug.Log("AudioManager: no clip " + name);
            return;
        }
        sfxSource.PlayOneShot(clip);
    }
}
