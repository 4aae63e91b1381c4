/*
 * Persistent object that drives the automation manager: Update every frame, Draw in OnGUI.
 */
using UnityEngine;

public class MiniGameCommandsManagerScript : MonoBehaviour
{
    void Start()
    {
		DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
		AutomationCommandsManager.instance.Update();
    }

	void OnGUI()
	{
		AutomationCommandsManager.instance.Draw();
	}
}
