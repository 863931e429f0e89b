using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the landing score of the drop mode.
/// </summary>
public class GameResult : MonoBehaviour {

	public Text ScoreTxt;

	public void DisplayScore(int score)
	{
		ScoreTxt.text = score.ToString();
	}
}
