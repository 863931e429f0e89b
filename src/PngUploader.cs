using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grabs the screen once when the object starts and sends it as a PNG in a form post.
/// </summary>
public class PngUploader : MonoBehaviour
{
    private IEnumerator Start()
    {
        // Unity runs an IEnumerator Start as a coroutine, so the upload can span several frames.
        yield return UploadPNG();
    }

    private IEnumerator UploadPNG()
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Encode texture into PNG
        byte[] bytes = tex.EncodeToPNG();
        // The encoded bytes no longer need the texture, so it is freed right after encoding.
        Destroy(tex);

        // Create a Web Form
        WWWForm form = new WWWForm();
        form.AddField("frameCount", Time.frameCount.ToString());
        form.AddBinaryData("fileUpload", bytes);

        // Upload to a cgi script
        WWW w = new WWW("http://localhost/cgi-bin/env.cgi?post", form);
        // Waits for the request to finish; error stays null on success.
        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
        }
        else
        {
            Debug.Log("Finished Uploading Screenshot");
        }
    }
}
