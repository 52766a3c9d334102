/*
 * Plays a shuffled playlist on the main audio source and, on Stress, cuts to a stress track on an
 * optional second source. Once a three-second cooldown ends, it fades back to the playlist. Update
 * moves to the next track whenever the main source stops, and drives both fades.
 * LoadingScreenMusic replaces the playlist with a random loading clip.
 */
using UnityEngine;
public class AudioManager : MonoBehaviour
{
    public AudioClip[] musicList;
    public AudioClip stressfulTrack;
    public AudioClip[] loadingClips;
    public AudioSource audioSourceMain;
    public AudioSource audioSourceStress;
    [Range(0f, 1f)]public float volume;
    public float skipTime;

    private AudioClip _temp;
    private float _cooldown;
    private int _currentTrack;
    void Start()
    {
        // Swaps each slot with a random slot, possibly itself, to shuffle the list in place;
        // musicList needs at least one clip because slot 0 is played right after.
        for (int i = 0; i < musicList.Length; i++)
        {
            var randomIndex = Random.Range(0, musicList.Length);
            _temp = musicList[randomIndex];
            musicList[randomIndex] = musicList[i];
            musicList[i] = _temp;

        }
        audioSourceMain.clip = musicList[0];
        audioSourceMain.Play();
        audioSourceMain.volume = volume;
        if(audioSourceStress != null)
        {
            audioSourceStress.clip = stressfulTrack;    
        }
    }

    private void Update()
    {
        if (!audioSourceMain.isPlaying)
        {
            // Wraps to the first track after the last, e.g. with 4 clips index 3 is followed by 0.
            _currentTrack += 1;
            if (_currentTrack > musicList.Length - 1)
            {
                _currentTrack = 0;
            }
            audioSourceMain.Stop();
            audioSourceMain.clip = musicList[_currentTrack];
            audioSourceMain.Play();
        }
        if(_cooldown > 0f)
        {
            _cooldown -= Time.deltaTime;
        }
        else
        {
            // Both fades move at 1 volume unit per second: the main source climbs back toward
            // volume, e.g. 0 to 0.5 in half a second, while the stress source drops to 0 and is
            // then stopped.
            if(audioSourceMain.volume < volume)
            {
                audioSourceMain.volume += Time.deltaTime;  
            }  
            if(audioSourceStress != null)
            {
                if(audioSourceStress.volume > 0)
                {
                    audioSourceStress.volume -= Time.deltaTime;
                }
            else
                {
                    audioSourceStress.Stop();
                }
            }
        }
    }

    public void Stress()
    {
        audioSourceMain.volume = 0f;
        if(audioSourceStress != null)
        {
            audioSourceStress.time = skipTime;
            if(!audioSourceStress.isPlaying)
            {
                audioSourceStress.Play();
            }
            audioSourceStress.volume = volume;
        }
        // The main volume is zeroed at once; fading back starts only after this 3-second hold, and
        // each new call restarts it.
        _cooldown = 3f;
    }

    public void LoadingScreenMusic()
    {
        audioSourceMain.Stop();
        if(audioSourceStress != null)
        {
            audioSourceStress.Stop();
        }
        audioSourceMain.volume = volume;
        var randomIndex = Random.Range(0, loadingClips.Length);
        audioSourceMain.clip = loadingClips[randomIndex];
        audioSourceMain.Play();
    }
}
