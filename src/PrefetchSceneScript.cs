/*
 * Waits until over 0.3 seconds of frame time have passed, then loads the IntroVideo scene once;
 * the flag blocks repeated loads on later frames.
 */
using UnityEngine;

public class PrefetchSceneScript : MonoBehaviour
{
    private float time = 0f;
    private bool flag = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!flag && time > .3f)
        {
            Debug.Log("INIT IntroVideo");
            Application.LoadLevel("IntroVideo");
            flag = true;
        }

        time += Time.deltaTime;
    }
}
