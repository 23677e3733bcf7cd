/*
 * Audio singleton that adds three AudioSources to its own object in Awake: one for cell taps, one
 * for buttons and a looping one for background music. PlayMusic returns at once while sound is
 * off. Turning IsPlaySound off stops every source, and turning it on starts the music.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    AudioSource cellSource;
    AudioSource btnSource;
    AudioSource bgmSource;


    bool isPlaySound = true;

    public bool IsPlaySound
    {
        get => isPlaySound;
        // The sources are created in Awake, so this setter must not run before Awake.
        set
        {
            isPlaySound = value;
            if (isPlaySound == false)
            {
                cellSource.Stop();
                btnSource.Stop();
                bgmSource.Stop();
            }
            else
            {
                PlayMusic(SoundType.SoundType_bgm);
            }
        }
    }
    private void Awake()
    {
        Instance = this;
        cellSource = this.gameObject.AddComponent<AudioSource>();
        btnSource = this.gameObject.AddComponent<AudioSource>();
        bgmSource = this.gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
    }


    public void PlayMusic(SoundType type)
    {
        if (isPlaySound == false)
        {
            return;
        }
        switch (type)
        {
            case SoundType.SoundType_cell:
                // The clip is loaded from Resources on every tap.
                AudioClip clip = Resources.Load<AudioClip>("sound/click");
                cellSource.clip = clip;
                cellSource.Play();

                break;
            case SoundType.SoundType_btn:

                break;

            case SoundType.SoundType_refresh:
                break;
            case SoundType.SoundType_bgm:

                // This guard keeps repeated calls, such as each sound refresh in PlayUI, from
                // restarting the looping track.
                if (bgmSource.isPlaying == false)
                {
                    AudioClip clip1 = Resources.Load<AudioClip>("sound/bgm_1");
                    bgmSource.clip = clip1;
                    bgmSource.Play();
                }
                break;

        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
