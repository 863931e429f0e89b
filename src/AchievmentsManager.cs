/*
 * Keeps the achievements panel and its texts in step with the shared globals. The basketball goal
 * count is read from GlobalsSingleton on Start and again after each increase, and each increase is
 * saved before the label is redrawn. Other code reaches it through Instance to show or hide the
 * panel, flash an achievement message or set the instruction line.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AchievmentsManager : MonoBehaviour {
	// Singleton
	private static AchievmentsManager m_Instance = null;
	public static AchievmentsManager Instance
	{
		get
		{
			// Only searched for while the cache is empty; with none in the scene it logs an error
			// and returns null.
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(AchievmentsManager)) as AchievmentsManager;
				if (m_Instance == null)
				{
					Debug.LogError("AchievmentsManager is required but not in scene");
				}
			}
			return m_Instance;
		}
	}

	public CanvasGroup AchievmentsPanel;
	public Text basketTxt;
	public Text achievmentText;
	public Text instructionText;

	public AudioSource AchievmentAS;

	void Start () {
		RefreshTxts();
	}
	public void RefreshTxts()
	{
		SetBasketBallGoalTxt();
	}

	void SetBasketBallGoalTxt()
	{
		basketTxt.text=GlobalsSingleton.Instance.BasketBallGoal.ToString();
	}
	public void IncreaseBasketBallGoal()
	{
		GlobalsSingleton.Instance.BasketBallGoal++;
		GlobalsSingleton.Instance.SaveProgress();
		SetBasketBallGoalTxt();
	}

	public void ShowAchievements()
	{
		Tools3WG.ShowMeThatFuckingCanvas(AchievmentsPanel,false,0.25f,0.5f);
	}

	public void HideAchievments()
	{
		Tools3WG.HideMeThatFuckingCanvas(AchievmentsPanel,false,0.25f,0.5f);
	}

	public void AnimateAchievmentTxt(string text,bool playSound=false)
	{
		if(playSound)
			AchievmentAS.Play();
		
		// The message types in over 0.25 s while the scale grows to 1.5 over 1 s, then shrinks to
		// 1 over 1 s, and only then scrambles back to empty, about 2.25 s in all.
		achievmentText.transform.DOScale(1.5f,1).OnComplete(()=>
		                                                    {
			achievmentText.transform.DOScale(1,1).OnComplete(()=>
			                                                 {
				achievmentText.DOText(string.Empty,0.25f,true,ScrambleMode.All);
				
			});
		});
		achievmentText.DOText(text,0.25f,true,ScrambleMode.None);
		
	}

	public void ShowInstructionText(string text)
	{
		instructionText.text=text;
	}
}
