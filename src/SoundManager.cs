using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles all music and sound effects.
/// </summary>
public class SoundManager : MonoBehaviour {

    public enum Sounds {
        acPickupTime, acPickupFuel, acPickupPoint, acPassCheckPoint, acPassFinishLine
    };


    public List<AudioClip> soundsToPlay;

    public AudioSource acPickupTime, acPickupPoint, acPickupFuel, acPassCheckPoint, acPassFinishLine, crash, obstacleRotation,
        win;
    public AudioClip audioClipCountdown, audioClipEndscreen;

    public List<AudioClip> sounds;

    public bool canPlaySounds = true;

    private SoundtrackControl soundtrackControl;


    public static AudioClip audioClipBeforeStart;

    /// <summary>
    /// Requires a SoundtrackControl in the scene, since EnableSoundtrackCOntrol uses it directly.
    /// The soundtrack starts disabled.
    /// </summary>
    void Awake()
    {
        soundtrackControl = FindObjectOfType<SoundtrackControl>();
        EnableSoundtrackCOntrol(false);

        // Loaded from a Resources folder and stored statically, so every SoundManager shares the
        // last loaded clip.
        SoundManager.audioClipBeforeStart = Resources.Load("startengine") as AudioClip;
    }

    /// <summary>
    /// Used to turn on and of the ingame soundtrack.
    /// </summary>
    /// <param name="enabled"></param>
	public void EnableSoundtrackCOntrol( bool enabled )
    {
        soundtrackControl.enabled = enabled;
    }

    private IEnumerator PlaySoundsCoroutine()
    {
        // While false, PlaySound(GameStatus) ignores new calls. The flag stays false for at least
        // two end-of-frame waits.
        canPlaySounds = false;

        if (soundsToPlay.Count != 0)
        {
            // Only the head of the queue plays per run. Later clips wait for another call.
            AudioSource newSource = this.gameObject.AddComponent<AudioSource>();

            newSource.clip = soundsToPlay[0];
            newSource.Play();
            StartCoroutine(DestroySound(newSource));
            yield return new WaitForEndOfFrame();

            soundsToPlay.RemoveAt(0);
        }

        yield return new WaitForEndOfFrame();

        canPlaySounds = true; 
    }

    /// <summary>
    /// Used to lock the sound methods while an sound needs to play fully.
    /// </summary>
    /// <param name="playable"></param>
    public void SetSeoundsPlayable(bool playable)
    {
        canPlaySounds = playable;
    }


    /// <summary>
    /// Used by other classes to pla a sound using the this class instead of the called one.
    /// </summary>
    public void PlaySounds()
    {
 
            if (soundsToPlay.Count != 0)
            {
                AudioSource newSource = this.gameObject.AddComponent<AudioSource>();

                newSource.clip = soundsToPlay[0];
                newSource.Play();

                soundsToPlay.RemoveAt(0);


                StartCoroutine(DestroySound(newSource));
            }

    }

    /// <summary>
    /// Coroutine used to delete an AudioSource comonent after it has been used.
    /// </summary>
    /// <param name="newSource"></param>
    /// <returns></returns>
    private IEnumerator DestroySound(AudioSource newSource)
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the source stays until time
        // resumes.
        yield return new WaitForSeconds(newSource.clip.length);

        Destroy(newSource);

    }


    /// <summary>
    /// Add a new item to the list of sounds to play
    /// </summary>
    /// <param name="clip"></param>
    public void AddSound(AudioClip clip = null)
    {
        // Null is skipped, so calling with no argument leaves the queue unchanged.
        if (clip != null)
        {
            this.soundsToPlay.Add(clip);
        }
    }

    /// <summary>
    /// Play sound corresponding to the new gamestate.
    /// </summary>
    /// <param name="gameStatus"></param>
    public void PlaySound( GameControl.GameStatus gameStatus )
    {
        if (canPlaySounds)
        {
            switch (gameStatus)
            {
                case GameControl.GameStatus.endscreen :
                    this.soundsToPlay.Add(audioClipEndscreen); 
                    break;
                case GameControl.GameStatus.start :
                    this.soundsToPlay.Add(audioClipCountdown);
                    break;
                // Plays at once on acPickupPoint and skips the queue. The coroutine below still
                // runs and plays any queued head.
                case GameControl.GameStatus.BeforeStart :
                    acPickupPoint.PlayOneShot(audioClipBeforeStart);
                    break;
            }
            // Runs for every status, including ones not listed, and then plays whatever clip is
            // first in the queue.
            StartCoroutine(PlaySoundsCoroutine());
        }
    }

    /// <summary>
    /// Method to play a sound modifier.
    /// </summary>
    /// <param name="pickup"></param>
    /// <param name="other"></param>
    public void PlaySound( PickUpItem.PickUp pickup = PickUpItem.PickUp.none, string other ="")
    {

        // Not gated by canPlaySounds. Play() restarts a source that is already playing, while
        // PlayOneShot lets coin sounds overlap.
        switch (pickup)
        {
            case PickUpItem.PickUp.Fuel :
                acPickupFuel.Play();
                break;
            case PickUpItem.PickUp.Coin25 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Coin50 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Coin70 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Coin100 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Coin200 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Coin300 :
                acPickupPoint.PlayOneShot(acPickupPoint.clip);
                break;
            case PickUpItem.PickUp.Time :
                acPickupTime.Play();
                break;
            case PickUpItem.PickUp.none :
                // Strings are matched exactly. Any other value plays nothing.
                if (other == "checkpointPassed")
                {
                    acPassCheckPoint.Play();
                }
                else if (other == "lapFinished")
                {
                    acPassFinishLine.Play();
                } 
                else if( other == "crash" )
                {
                    crash.Play();
                }
                else if (other == "obstacleRotation")
                {
                    obstacleRotation.Play();
                }
                else if( other == "win" )
                {
                    win.Play();
                }

                break;
        }
        
    }
}
