using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;

    private GameObject m_Go;


    /// <summary>
    /// m_Go starts null on every new component, so each one creates one copy of menuUI.
    /// </summary>
    private void Awake()
    {
        // Check if the menu has already been instantiated
        if (m_Go == null) {
            // Instantiate the menu from the assigned menu prefab.
            m_Go = Instantiate(menuUI);
        }
    }
}
