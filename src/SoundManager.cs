using UnityEngine;

/// <summary>
/// No device plays sound here: the manager keeps its state and logs what it would play.
/// </summary>
public class SoundManager
{
	private static SoundManager m_globalRef = null;

	public bool m_isMuted = false;
	public bool m_isMusicPlaying = true;

	public static SoundManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new SoundManager();
		}
		return m_globalRef;
	}

	public void playSFX(AudioClips clip, bool loop)
	{
		playSFX(clip, loop, 0f);
	}

	public void playSFX(AudioClips clip, bool loop, float delay)
	{
		if (!m_isMuted)
		{
			Debug.Log("Sound: play " + clip.ToString());
		}
	}

	public void muteAllAudio()
	{
		m_isMuted = true;
		Debug.Log("Sound: mute all");
	}

	public void unmuteAllAudio()
	{
		m_isMuted = false;
		Debug.Log("Sound: unmute all");
	}

	public void stopMUSICAudio()
	{
		m_isMusicPlaying = false;
		Debug.Log("Sound: stop music");
	}
}
