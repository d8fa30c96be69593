using UnityEngine;
using System.Collections;

/// <summary>
/// Plays random soundtrack clips one after another and can fade out the AudioSource that is
/// assigned.
/// </summary>
public class SoundtrackControl : MonoBehaviour {
		
	public AudioClip[] soundtrack;
	
	private float timePlayed;
	private float clipTime;
	public bool playNextTrack;
	
	public AudioSource source;
	
	// Use this for initialization
	void Start ()
    {
		PlayRandomTrack();
    }
	
	void PlayRandomTrack()
	{
		// choose a track
		AudioClip track = soundtrack[Random.Range(0, soundtrack.Length)];
		// tell coroutine to play for the length of time of the track
		StartCoroutine(PlayNewTrack(track.length));
		// assign track to audio source
		source.clip = track;
		// play it
		source.Play();
	}

	/// <summary>
	/// Lowers the volume by the same amount each frame so the fade takes about the given time: from
	/// 1 over 4 s, at 60 fps each step is about 0.004.
	/// </summary>
	public IEnumerator FadeOut(float time)
	{
		float volNow = source.volume;
		float startVolume = source.volume;
		
		while(volNow > 0)
		{

			volNow-=(float)(Time.deltaTime*startVolume)/time;	//adjust volume by a fraction of a second so the fade lasts the given time

			if(volNow <= 0){volNow = 0;}		//stops the volume value going into negative range

			source.volume = volNow;		

			yield return 0;		//pause the fading
		}
		// The source is stopped only after the volume reaches exactly 0, which the clamp above
		// ensures.
		if(volNow == 0){source.Stop();}		//when the volume fade has completed, stop the sound source
	}
	
	bool HasTrackEnded ()
	{
		if(clipTime <= timePlayed+1)
		{		
			PlayRandomTrack();
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The wait lasts the clip's length, so the next random track starts when this one should have
	/// ended.
	/// </summary>
	IEnumerator PlayNewTrack (float timeToPlay)
	{
		yield return new WaitForSeconds(timeToPlay);
		PlayRandomTrack();
	}
}
