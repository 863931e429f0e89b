using UnityEngine;
using DG.Tweening;

/// <summary>
/// The player's progress, kept across scenes and saved whole with Easy Save under
/// MyGlobals.SaveSlot. It also plays the music and marks the social gifts.
/// </summary>
public class GlobalsSingleton : MonoBehaviour {
	// Singleton
	private static GlobalsSingleton m_Instance = null;
	/// <summary>
	/// Uses the instance in the scene (the one Intro loads from the save), and otherwise creates one
	/// holding the defaults of a new save.
	/// </summary>
	public static GlobalsSingleton Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GlobalsSingleton)) as GlobalsSingleton;
				if (m_Instance == null)
				{
					m_Instance = new GameObject("GlobalsSingleton").AddComponent<GlobalsSingleton>();
				}
			}
			return m_Instance;
		}
	}

	// Saved fields, with the values of a new save.
	public int PlayerCash = 1000;
	public int NbGameLaunched = 0;
	public int SelectedCar = 0;
	public int SelectedLevel = 0;
	/// <summary>
	/// One entry per car of the showroom, in its child order. Car 0 is owned from the start.
	/// </summary>
	public bool[] UnlockedCar = { true, false, false };
	public int[] CarPrices = { 0, 25000, 50000 };
	public int[] VideoToWatchToUnlockCar = { 0, 3, 5 };
	/// <summary>
	/// Stars won on each of the 45 levels, -1 while locked; one more entry, because a win opens the
	/// next level by writing 0 there.
	/// </summary>
	public int[] LevelStars = NewLevelStars();
	/// <summary>
	/// Twitter, Facebook, Google+ and YouTube, in the order of GiftPanelRefresher.
	/// </summary>
	public bool[] GiftList = new bool[4];
	public int BasketBallGoal = 0;

	AudioSource music;

	static int[] NewLevelStars()
	{
		int[] stars = new int[46];
		for (int i = 1; i < stars.Length; i++) {
			stars[i] = -1;
		}
		return stars;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.volume = 0;
		music.Play();
	}

	public void SaveProgress()
	{
		ES2.Save<GlobalsSingleton>(this, MyGlobals.SaveSlot);
	}

	public void FadeMusic(float volume, float duration)
	{
		music.DOFade(volume, duration);
	}

	public void RateGame()
	{
		AdsSingleton.Instance.RateGame();
	}

	public void GoToTwitter()
	{
		AdsSingleton.Instance.GoToTwitter();
		Gift(0);
	}

	public void GoToFB()
	{
		AdsSingleton.Instance.GoToFb();
		Gift(1);
	}

	public void GotoGgPlus()
	{
		AdsSingleton.Instance.GoToGplus();
		Gift(2);
	}

	public void GoToYoutube()
	{
		AdsSingleton.Instance.GoToYoutube();
		Gift(3);
	}

	void Gift(int id)
	{
		GiftList[id] = true;
		SaveProgress();
	}
}
