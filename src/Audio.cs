using UnityEngine;

public class Audio : MonoBehaviour
{
    public SoundSource SoundSourcePrefab;
    public AudioClip ButtonClick;

    private static Audio _instance;

    private void Awake()
    {
        _instance = this;
    }

    public static void PlayButtonClick()
    {
        _instance.Play(_instance.ButtonClick);
    }

    /// <summary>
    /// Each sound gets a source of its own, made from the prefab and kept under this object.
    /// </summary>
    private void Play(AudioClip clip)
    {
        var soundSource = ((GameObject)Instantiate(SoundSourcePrefab.gameObject)).GetComponent<SoundSource>();
        soundSource.transform.parent = transform;
        soundSource.Play(clip);
    }
}
