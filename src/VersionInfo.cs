/*
 * Creates a label on Start. Each frame it rewrites the label with the frame count from the last
 * measured second, the version string, both or neither.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
	public string version;
	public EvilGuiLabel label;
	public bool showFPS = false;
	public bool showVERSION = false;
    private float currentFPS;
    private float fps = 0;
    private string  fpsstr;
    private float elapsed;
	void Start()
	{
		label = EvilGuiLabel.create("GameInfo.Version", version,10,10,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
		label.zorder += 500;
	}
    void Update()
    {
		string str = string.Empty;
        // Frames are counted until elapsed exceeds one second, then reported and reset. For
        // example, 61 frames over 1.01 s show 61.
        elapsed += Time.deltaTime;
        fps += 1;
        if (elapsed > 1)
        {
            currentFPS = fps;
            fps = 0;
            elapsed = 0;
        }
        if( showFPS ){
			str = "FPS:" + currentFPS.ToString() + " ";
		}
		if( showVERSION ){
			str += version;
		}
		// With both flags off, the label is set to an empty string every frame.
		label.setText(str);
    }
}
