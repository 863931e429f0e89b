using UnityEngine;
using Random = UnityEngine.Random;

// Attach to Main Camera. This is for the 'Cameras' level where the camera will
// follow a target.


public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public UnityEngine.UI.Text text;

    private int m_CurrentActiveObject;


    private void OnEnable()
    {
        // m_CurrentActiveObject starts at 0, so the first object's name is shown; objects must not
        // be empty.
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // The index wraps, e.g. with 3 objects it goes from 2 back to 0, and only that object
        // stays active.
        int toChooseFrom = objects.Length;

        // Increment the index or set to 0 if it is the last index in the array.
        int index = ((m_CurrentActiveObject + 1) >= toChooseFrom) ? 0 : m_CurrentActiveObject + 1;

        // Loop through all objects in the array and activate the correct object.
        for (int i = 0; i < objects.Length;i++) {
            objects[i].SetActive(i == index);
        }

        // Set the current active object.
        m_CurrentActiveObject = index;

        // For the UI text.
        text.text = objects[m_CurrentActiveObject].name;
    }
}
