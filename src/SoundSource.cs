using UnityEngine;

public class SoundSource : MonoBehaviour
{
    private AudioSource _audioSource;

    /// <summary>
    /// May run twice, so an audio source already on the object is reused.
    /// </summary>
    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        if (_audioSource == null)
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void Play(AudioClip clip)
    {
        _audioSource.clip = clip;
        _audioSource.Play();
    }
}
