using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    // Load Scenes and URL from the Menu

    // Attach script to a Button

    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        // PauseMenu must be on this object or a child, because SceneLoad turns it off before
        // loading.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }


    public void SceneLoad(string sceneName)
    {
        // Turn of the Menu
        m_PauseMenu.MenuOff();
        // Load scene
        SceneManager.LoadScene(sceneName);
    }


    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
