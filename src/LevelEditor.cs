/*
 * Builds a paged list of labelled buttons, one per entry in Prefabs, eight buttons to a page, and
 * pages through them with wrap-around. CreatePanels must fill Pages before PrepareInterface hides
 * them and shows the current page with its "n/total" label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class LevelEditor : MonoBehaviour {

	public Object[] Prefabs;
	public GameObject PagePrefab;
	public Transform PanelContainer;
	public GameObject BtPrefab;
	public Text PanelLabel;

	private int CurrentPanelDisplayed;
	/// <summary>
	/// Kept as a float from Mathf.Ceil; the page index is compared against it directly.
	/// </summary>
	private float NbPage;

	public List<GameObject> Pages=new List<GameObject>();


	// Use this for initialization
	void Start () {
		CreatePanels ();
		PrepareInterface ();


	}

	void PrepareInterface(){
		Debug.Log ("Cleaning Pages");

		foreach (GameObject g in Pages) {
			g.gameObject.SetActive (false);
		}

		DisplayPanelText ();
	}

	int itemParPage=8;

	void CreatePanels(){
		// Example: 19 prefabs give 2.375, rounded up to 3 pages, with 8, 8 and 3 buttons.
		float NbPageFloat = ((float)Prefabs.Length / itemParPage);

		NbPage = Mathf.Ceil (NbPageFloat);
		Debug.Log (Prefabs.Length+" Prefab : donc "+NbPage+" Page divided "+NbPageFloat);

		int idItem=0;

		for(int i=0;i<NbPage;i++){
			GameObject NewPanel=GameObject.Instantiate (PagePrefab);
			NewPanel.transform.SetParent (PanelContainer, false);
			Pages.Add (NewPanel);
			for(int j=0;j<itemParPage;j++){
				if (idItem > Prefabs.Length - 1) {
					Debug.Log ("Exiting");
					// Leaves both loops at once when every prefab has a button, so the last page
					// may hold fewer than eight.
					return;
				}
				GameObject newItem=GameObject.Instantiate (BtPrefab);
				// Each button prefab must have a Text on its first child, which receives the
				// prefab's name.
				newItem.transform.GetChild (0).GetComponent<Text> ().text = Prefabs [idItem].name;
				newItem.transform.SetParent (NewPanel.transform, false);


				idItem++;
			}
		}


	}



	public void ShowNextPanel(){
		HideAllPanels ();
		CurrentPanelDisplayed++;

		// Wraps from the last page back to 0; ShowPrevPanel wraps the other way to NbPage minus
		// one.
		if (CurrentPanelDisplayed == NbPage) {
			CurrentPanelDisplayed = 0;
		}

		DisplayPanelText ();
	}

	public void ShowPrevPanel(){
		HideAllPanels ();
		CurrentPanelDisplayed--;
		if (CurrentPanelDisplayed < 0) {
			CurrentPanelDisplayed = (int)NbPage-1;
		}
		DisplayPanelText ();
	}

	void HideAllPanels(){
		foreach (GameObject g in Pages) {
			g.gameObject.SetActive (false);
		}
	}


	public void DisplayPanelText(){
		Pages [CurrentPanelDisplayed].gameObject.SetActive(true);
		// Shown one-based, e.g. index 1 of 3 pages reads "2/3".
		PanelLabel.text = (CurrentPanelDisplayed + 1) + "/" + NbPage;

	}

}
