/*
 * Singleton MonoBehaviour that starts the Heyzap ad SDK, prefetches the rewarded video and four
 * interstitial placements, and offers static helpers to cache and show them. The first instance
 * survives scene loads, and any later copy destroys itself. The display listeners mute
 * AudioListener while an ad plays and restore the saved volume afterwards. They also refetch ads
 * after they close or fail, and report rewarded-video results through the stored videoDone
 * callback.
 */
using UnityEngine;

public class HeyZapController : MonoBehaviour
{
	private const string REWARDED_VIDEO = "abreward";

	private static HeyZapController instance;

	public delegate void VideoDone(bool complete);
	/// <summary>
	/// Holds the callback from the most recent ShowIncentiveVideo call. It is not cleared after
	/// use, so the next result event calls it again unless a new one has replaced it.
	/// </summary>
	static VideoDone videoDone = null;
	static bool waitingForInit = false;
	/// <summary>
	/// Both listeners share this value: they save the volume before muting and restore it on the
	/// matching end event.
	/// </summary>
	static float cachedAudioState;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			
			DontDestroyOnLoad(gameObject);
			
			HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			SetHeyZapListeners();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		HZIncentivizedAd.fetch(REWARDED_VIDEO);
		
		HZInterstitialAd.fetch("StartGame");
		HZInterstitialAd.fetch("FromGameToMenu");
		HZInterstitialAd.fetch("EnterGame");
		HZInterstitialAd.fetch("LoseGame");
	}

	public void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (HeyzapAds.onBackPressed())
			{
				// handled by HeyzapAds; Do not exit.
				return;
			}
		}		
	}

	public static bool HasInterstitial(string location)
	{
		return HZInterstitialAd.isAvailable(location);
	}
	
	public static void CacheInterstitialAd(string location)
	{
		if (!HZInterstitialAd.isAvailable(location))
		{
			HZInterstitialAd.fetch(location);
		}
	}

	/// <summary>
	/// The PlayerPrefs key is adLoc plus the location. It persists across sessions, so the skipped
	/// first request happens once per install rather than once per run.
	/// </summary>
	public static void ShowInterstitialAd(string location)
	{
		if (PlayerPrefs.HasKey("adLoc" + location))
		{
			HZInterstitialAd.show(location);
		}
		else
		{
			// Don't play ad the first time entering a location
			PlayerPrefs.SetInt("adLoc" + location, 1);
		}
	}

	public static void CacheAndShowInterstitialAd(string location)
	{
		// This only shows the ad. Caching happens in Start and through the listeners' refetch.
		ShowInterstitialAd(location);
	}

	private void SetHeyZapListeners()
	{
		HZIncentivizedAd.AdDisplayListener adListenerIncentivized = delegate (string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				cachedAudioState = AudioListener.volume;
				AudioListener.volume = 0;
			}
			if (adState.Equals("hide"))
			{
				AudioListener.volume = cachedAudioState;
			}
			if (adState.Equals("click"))
			{
			}
			if (adState.Equals("failed"))
			{
			}
			if (adState.Equals("available"))
			{
			}
			if (adState.Equals("fetched_failed"))
			{
			}
			if (adState.Equals("incentivized_result_complete"))
			{
				if (videoDone != null)
				{
					videoDone(true);
				}
				// Each finished or abandoned video starts a fetch of the next one.
				HZIncentivizedAd.fetch(REWARDED_VIDEO);
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{
				if (videoDone != null)
				{
					videoDone(false);
				}
				HZIncentivizedAd.fetch(REWARDED_VIDEO);
			}
		};
		
		HZIncentivizedAd.setDisplayListener(adListenerIncentivized);
		
		HZInterstitialAd.AdDisplayListener adListener = delegate (string adState, string adTag)
		{
			if(adState.Equals("show"))
			{
			}
			// The same tag is fetched again after it closes or fails to show, so the next request
			// finds an ad ready.
			if (adState.Equals("hide") && !HZInterstitialAd.isAvailable(adTag))
			{
				HZInterstitialAd.fetch(adTag);
			}
			if(adState.Equals("click"))
			{
			}
			if (adState.Equals ("failed") && !HZInterstitialAd.isAvailable(adTag))
			{
				HZInterstitialAd.fetch(adTag);
			}
			if(adState.Equals("available"))
			{
			}
			if(adState.Equals("fetched_failed"))
			{
			}
			if (adState.Equals("audio_starting"))
			{
				cachedAudioState = AudioListener.volume;
				AudioListener.volume = 0;
			}
			if (adState.Equals("audio_finished"))
			{
				AudioListener.volume = cachedAudioState;
			}
		};
		
		HZInterstitialAd.setDisplayListener(adListener);
	}

	public static bool IsIncentiveVideoAvailable()
	{
		return HZIncentivizedAd.isAvailable(REWARDED_VIDEO);
	}
	
	public static void ShowIncentiveVideo(VideoDone result)
	{
		videoDone = result;
		// When no video is ready, the callback gets false at once instead of waiting for a
		// listener event.
		if (HZIncentivizedAd.isAvailable(REWARDED_VIDEO))
		{
			HZIncentivizedAd.show(REWARDED_VIDEO);
		}
		else if (videoDone != null)
		{
			videoDone(false);
		}
	}
}
