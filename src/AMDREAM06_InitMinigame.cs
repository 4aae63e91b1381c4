/*
 * Sets up one of nine face minigame scenes. It reads the current scene element's ID and
 * instantiates the matching eym_face prefab. In Steam or parental level 1 builds it also zooms on
 * the related inventory item, plays a bell and removes the looping ambient object. In those builds
 * (except SFI07 for Steam) the face starts black with its first child hidden and fades in over
 * three seconds. Awake runs before Start and hides the GUI layer and the minigame border in the
 * same Steam case, while Update keeps pulsing the tint alpha of a scene object named eymGlow.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AMDREAM06_InitMinigame : MonoBehaviour {

	GameObject layers;
    GameObject eymGlow;
    /// <summary>
    /// Speed factor for the glow pulse, picked once in Start between 1 and 2.5.
    /// </summary>
    float glowFreq;

    private void Awake() {
        if (AdventureConfig.Self.IsSteam() && AdventureLogicUtils.Self.currentSceneElement.Def.ID != "MINIGAME_AMDREAM06_SFI07") {
            Camera.main.gameObject.GetComponent<GUILayer>().enabled = false;
            EvilGui.instance().destroyGui("MINIGAMEBORDER");
        }
    }

	// Use this for initialization
	void Start () {
        string thisMGid = AdventureLogicUtils.Self.currentSceneElement.Def.ID;
        glowFreq = Random.Range(1f, 2.5f);

        if (AdventureConfig.Self.IsSteam() || AdventureConfig.Self.IsParentalLevel1()) {
            // The item ID is derived from the minigame ID by text replacement, e.g.
            // MINIGAME_AMDREAM06_SFI03 becomes ITEM_AMDREAM06_CHAR3; any exception raised while
            // zooming is swallowed so the rest of setup still runs.
            try {
                IAdventureView view = Adventure.current.view;
                (view as PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default).ZoomOnInventoryItem(Adventure.current.logic.GetElementByID(thisMGid.Replace("MINIGAME_AMDREAM06_SFI0","ITEM_AMDREAM06_CHAR")), AdventureLogicUtils.Self.currentCharacterElement, string.Empty, string.Empty);
            } catch (System.Exception) { }

            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/monoBell"), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);

            //destroy sound
            GameObject carc = GameObject.Find("carcasson_loop_02");
            if (carc != null) Object.DestroyImmediate(carc);
        }

		
		// Only IDs ending 01 to 09 create a face; each clone is renamed to drop the (Clone) suffix
		// so other scripts can find it by name, as AMDREAM06_SFI0x does with "eym_face" plus a
		// digit.
		switch(thisMGid){
		case "MINIGAME_AMDREAM06_SFI01": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face1")) as GameObject; layers.name = "eym_face1"; break;
		case "MINIGAME_AMDREAM06_SFI02": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face2")) as GameObject; layers.name = "eym_face2"; break;
		case "MINIGAME_AMDREAM06_SFI03": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face3")) as GameObject; layers.name = "eym_face3"; break;
		case "MINIGAME_AMDREAM06_SFI04": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face4")) as GameObject; layers.name = "eym_face4"; break;
		case "MINIGAME_AMDREAM06_SFI05": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face5")) as GameObject; layers.name = "eym_face5"; break;
		case "MINIGAME_AMDREAM06_SFI06": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face6")) as GameObject; layers.name = "eym_face6"; break;
		case "MINIGAME_AMDREAM06_SFI07": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face7")) as GameObject; layers.name = "eym_face7"; break;
		case "MINIGAME_AMDREAM06_SFI08": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face8")) as GameObject; layers.name = "eym_face8"; break;
		case "MINIGAME_AMDREAM06_SFI09": layers = Instantiate(Resources.Load("MiniGames/AMDREAM06_SFI0x/eym_face9")) as GameObject; layers.name = "eym_face9"; break;			
		}

        // Same Steam exception as in Awake: SFI07 keeps its normal look.
        if (AdventureConfig.Self.IsParentalLevel1() || (AdventureConfig.Self.IsSteam() && thisMGid != "MINIGAME_AMDREAM06_SFI07")) {
            layers.transform.GetChild(0).gameObject.active = false;
            layers.transform.renderer.material.color = Color.black;
            Easing.easeFloat(0f, 1f, 3f, EasingType.Linear).setOnEasingProgressFloat( delegate(Easing es, float val) {
                // The face may be destroyed before the three-second fade ends, so the callback
                // checks it first.
                if (layers != null)
                    layers.transform.renderer.material.color = new Color(val, val, val, val);
            });
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The glow object is searched for each frame until it exists, since it may appear after
        // this script starts.
        if (eymGlow == null) eymGlow = GameObject.Find("eymGlow");
        if (eymGlow == null) return;
        // Alpha = 0.5 + (cos + 1) / 4 stays within 0.5 to 1, e.g. 0.5 when cos is -1 and 1 when
        // cos is 1; one pulse lasts 4π / glowFreq seconds.
        eymGlow.transform.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f, 0.5f + (Mathf.Cos(Time.time / 2f * glowFreq) + 1f) / 4f));
	}
}
