/*
 * Plays sound clips loaded from the Resources folder "sound/" on a GameObject's AudioSource,
 * adding one if it has none. Every playing overload first checks GameManager's IsOpenPay flag
 * together with the billing music setting, and returns null when music is off. Overloads without a
 * GameObject use the instance registered in Awake. Shorter overloads default the volume to 1 and
 * funnel into either the one-shot variant (int argument) or the clip-replacing variant (bool loop
 * argument).
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager self;
	public AudioSource source;

	void Awake()
	{
		// Registers the single static instance that the GameObject-less overloads play on.
		self = this;
	}

	public static AudioSource PlaySound(string clipName)
	{
		return PlaySound(self.gameObject, clipName, 1f);
	}
	public static AudioSource PlaySound(GameObject go, string clipName)
	{
		return PlaySound(go, clipName, 1f);
	}
	public static AudioSource PlaySound(GameObject go, string clipName, float volume)
	{
		return PlaySound(go, clipName, volume, false);
	}
	/// <summary>
	/// Uses PlayOneShot, so repeated calls overlap instead of cutting off what the source is
	/// already playing; the int argument only selects this overload.
	/// </summary>
	public static AudioSource PlaySound(GameObject go, string clipName, float volume,int shot)
	{
		if (GameManager.Self.IsOpenPay && !CmBillingAndroid.Instance.IsMusicEnabled())
		{
			return null;
		}
		
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null)
		{
			source = go.AddComponent<AudioSource>();
		}
		// A missing clip is not an error: the source is still returned and nothing plays.
		AudioClip clip = (AudioClip)Resources.Load(string.Format("sound/{0}", clipName), typeof(AudioClip));
		if (clip != null)
		{
			
			source.PlayOneShot(clip, volume);
		}
		return source;
	}
	/// <summary>
	/// flag true goes through the volume overload to the clip-replacing variant with loop false,
	/// and flag false goes to the one-shot variant.
	/// </summary>
	public static AudioSource PlaySound(string clipName,bool flag)
	{
		if (flag) {
			return PlaySound (self.gameObject, clipName, 1f);
		}
		return PlaySound (self.gameObject, clipName, 1f,0);
	}
	public static AudioSource PlaySound(GameObject go, string clipName, float volume, bool loop)
	{
		if (GameManager.Self.IsOpenPay && !CmBillingAndroid.Instance.IsMusicEnabled())
		{
			return null;
		}
		
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null)
		{
			source = go.AddComponent<AudioSource>();
		}
		AudioClip clip = (AudioClip)Resources.Load(string.Format("sound/{0}", clipName), typeof(AudioClip));
		if (clip != null)
		{
			// Assigning clip and calling Play replaces anything this source was already playing,
			// unlike the one-shot variant.
			source.loop = loop;
			source.clip = clip;
			source.Play();
		}
		return source;
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		if (GameManager.Self.IsOpenPay && !CmBillingAndroid.Instance.IsMusicEnabled())
		{
			return null;
		}
		
		AudioSource source = self.gameObject.GetComponent<AudioSource>();
		if (source == null)
		{
			source = self.gameObject.AddComponent<AudioSource>();
		}
		if (clip != null)
		{
			source.PlayOneShot(clip);
		}
		return source;
	}

}
