/*
 * Captures the screen to a PNG file on a repeating timer. Start launches a coroutine that runs
 * only when timeFactor exceeds 2. It waits that many seconds, reads the finished frame into a
 * texture, writes it to disk, frees the texture and then restarts itself. With timeFactor 2 or
 * less nothing is ever captured.
 */
using UnityEngine;
using System.Collections;

public class AutoScreenshot : MonoBehaviour
{
    public float timeFactor;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("takeScreenshot");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator takeScreenshot()
    {
        if (timeFactor > 2)
        {
            yield return new WaitForSeconds(timeFactor);

            // Waiting for the end of the frame lets ReadPixels copy a fully rendered image instead
            // of a partly drawn one.
            yield return new WaitForEndOfFrame();
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            yield return 0;
            byte[] shot = texture.EncodeToPNG();

            Debug.Log("Took Screenshot at " + "/Users/teltator/Desktop/Screenshot" + Time.deltaTime + ".png");
            // The file name embeds Time.deltaTime, which is the duration of the current frame
            // rather than a clock time.
            System.IO.File.WriteAllBytes("/Users/teltator/Desktop/UR/Screenshot" + Time.deltaTime + ".png", shot);
            Object.DestroyObject(texture);

            // Restarting the coroutine repeats the capture about every timeFactor seconds plus the
            // frame waits.
            StartCoroutine("takeScreenshot");
        }
    }
}
