/*
 * On Start, instantiates one layers prefab from Resources, chosen by the current scene ID. It then
 * deactivates "_plane_mousefocus" when present and enlarges the children of "_colliders". On the
 * Steam build it also turns on the main camera's GrayscaleEffect.
 */
using System.Collections.Generic;
using UnityEngine;
using PelveTec.AdventureEngine;
public class AMDREAM02_InitMinigame : MonoBehaviour
{
	GameObject layers;

	static Dictionary<string, int> lm;
	void Start()
	{

		
		string SceneID = AdventureLogicUtils.Self.currentSceneElement.Def.ID;

		// Each of the seven scene IDs maps to the JANUS prefab with the same digit, e.g. SFI03
		// loads JANUS03. Any other ID instantiates nothing and leaves layers null.
		switch (SceneID)
		{
			case "MINIGAME_AMDREAM02_SFI01":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS01")) as GameObject;
				break;			
			case "MINIGAME_AMDREAM02_SFI02":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS02")) as GameObject;
				break;
			case "MINIGAME_AMDREAM02_SFI03":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS03")) as GameObject;
				break;
			case "MINIGAME_AMDREAM02_SFI04":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS04")) as GameObject;
				break;
			case "MINIGAME_AMDREAM02_SFI05":			
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS05")) as GameObject;
				break;
			case "MINIGAME_AMDREAM02_SFI06":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS06")) as GameObject;
				break;
			case "MINIGAME_AMDREAM02_SFI07":
				layers = Instantiate(Resources.Load("MiniGames/AMDREAM02_SFI0x/JANUS07")) as GameObject;
				break;

			default:
				break;
		}

//-------------------DISABILITO _PLANE_MOUSEFOCUS
		if (GameObject.Find("_plane_mousefocus") != null)
		{
			GameObject.Find("_plane_mousefocus").SetActiveRecursively(false);

		}

//SOLO PER IL FORM SLICING BOX SUPERSENSIBILE PROVVISORIAMENTE AUMENTO TT
		GameObject _togliere=GameObject.Find("_colliders");
		if(_togliere){
			foreach(Transform chil in _togliere.transform){
				
				// Only direct children of "_colliders" are scaled, each by 3 on every axis, so a
				// child at scale 1 becomes 3.
				chil.transform.localScale*=3;
				
			}
			
		}
		if (SubVersioningDef.CurrentVersion.Steam) {
            Camera.main.gameObject.GetComponent<GrayscaleEffect>().enabled = true;
        }
	}		
}
