/*
 * On Start, creates an AMDREAM02_SFI0x itself and initializes it. It then copies the inspector's
 * break-tuning values into it and hides the handle renderers again.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.States;

public class AMDREAM02_SFI0x_Logic : MonoBehaviour
{
    AMDREAM02_SFI0x interactiveBG;

    public float _timeBreak = 0.5f;
    public float _rotBreak = 5f;
    public float _scaleBreak = 0.8f;

    void Start()
    {
        interactiveBG = new AMDREAM02_SFI0x();
        interactiveBG.Initialize();

        interactiveBG.timeBreak = _timeBreak;
        interactiveBG.rotBreak = _rotBreak;
        interactiveBG.scaleBreak = _scaleBreak;

        // Unlike the loop in Initialize, this one has no upper bound; it ends only at the first
        // missing "a" or "b" handle.
        for (int i = 1; ; ++i)
        {
            if (GameObject.Find("_c" + i.ToString() + "a") == null) break;
            GameObject.Find("_c" + i.ToString() + "a").renderer.enabled = false;
            if (GameObject.Find("_c" + i.ToString() + "b") == null) break;
            GameObject.Find("_c" + i.ToString() + "b").renderer.enabled = false;
        }
    }
}
