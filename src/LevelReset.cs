using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData data)
    {
        // Load the current active scene to reset the level.
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
