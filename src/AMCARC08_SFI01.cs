/*
 * Runs a puzzle scene on an interactive background, with a lock, a drawer, six paired pieces and
 * two collectable items. Initialize subscribes to the character inventory, snaps the camera to a
 * fixed pose, registers the clickable views and enters State0. Lock and drawer clicks are
 * forwarded to whatever AMCARC08_SFI01_BaseState is current. Picking a pieceA attaches a
 * PieceScript that glides it onto its pieceB twin, and pieceB is only usable in State4. Once
 * ITEM_Veleno and ITEM_Antidoto are both in the inventory, the scene reports success and exits
 * four seconds later.
 */
using UnityEngine;

using static PelveTec.AdventureEngine.ActionLogic;



using System.Collections.Generic;
using PelveTec.AdventureEngine;


    using PelveTec.AdventureEngine.ViewModes.Default;
        using MiniGames.AMCARC08SFI01;

public class AMCARC08_SFI01 : InteractiveBackGround
{
    public IAdventureElementView serraturaIO;
    public IAdventureElementView cassettoIO;
    public IAdventureElementView velenoIO;
    public IAdventureElementView antidotoIO;

    public GameObject cassettoGameObjectRef;

	/// <summary>
	/// The current character's inventory; it is subscribed in Initialize and unsubscribed in
	/// Destroy, so the handler does not outlive the scene.
	/// </summary>
	protected AdventureInventoryLogic inventory;

	/// <summary>
	/// While true, collecting both items no longer triggers success and exit.
	/// </summary>
	public bool endFlag;
	
    #region POINTERS
    /// <summary>
    /// Set once the matching item is found in the inventory, so its zoom and line play only the
    /// first time SyncSceneWithInventory sees it.
    /// </summary>
    public bool velenoTalk = false;
    public bool antidotoTalk = false;
    #endregion

    #region POSE
    /// <summary>
    /// Applied directly to Camera.main in Initialize, with no transition.
    /// </summary>
    private Vector3 _animIntroCameraPos_end = new Vector3(-1.372895f, -0.7092381f, -1.727335f);
    private Quaternion _animIntroCameraRot_end = Quaternion.Euler(new Vector3(17.33833f, 193.0735f, 0.06307746f));
    #endregion

    #region PieceA
    /// <summary>
    /// Slot i holds the view for "pieceA" + (i + 1), filled by setupPieces.
    /// </summary>
    public IAdventureElementView[] piecesAIO = new IAdventureElementView[6];
    /// <summary>
    /// Keyed by pieceB object name and filled as each pieceA is picked; a repeat pick overwrites
    /// the same key.
    /// </summary>
    public Dictionary<string, IAdventureElementView> piecesBIO = new Dictionary<string, IAdventureElementView>();
    #endregion


    public override void Initialize()
    {
        base.Initialize();

        inventory = AdventureLogicUtils.Self.currentCharacterElement.inventory;
        // The handler is subscribed first, then called once with nulls so that items already held
        // on entry are synced too; the handler ignores both arguments.
        inventory.OnItemAdd += SyncSceneWithInventory;
			SyncSceneWithInventory(null, null);

        Camera.main.transform.position = _animIntroCameraPos_end;
        Camera.main.transform.rotation = _animIntroCameraRot_end;

        cassettoGameObjectRef = GameObject.Find("cassettoGameObject");
        setupSerratura();
        setupPieces();
        setupCassetto();

        // The state is set after all views exist; every forwarded click casts
        // _stateManager.Current, so it must always be an AMCARC08_SFI01_BaseState.
        _stateManager.Change(new AMCARC08_SFI01_State0(this));

        Talk("1609", "1609");
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destroy()
    {
        base.Destroy();
        // Guard for the case where Initialize never assigned inventory.
        if (inventory != null)
        {
            inventory.OnItemAdd -= SyncSceneWithInventory;
        }
    }

    #region SETUP
    private void setupSerratura()
    {
        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Serratura", "USE", OnSerratura);
    }

    private void setupPieces()
    {
        for (int i = 0; i < 6; i++)
        {
            // Names are 1-based, so i = 0 registers "pieceA1".
            int index = i + 1;
            piecesAIO[i] = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pieceA" + index, "TAKE", OnPieceAPicked);
        }
    }

    private void setupCassetto()
    {
        // Each verb maps to its own handler; OBSERVE is answered here, while the others go to the
        // current state.
        cassettoIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Cassetto", "Cassetto", new Dictionary<string, ActionEvent> { 
            { "HIT", OnCassetto_Colpisci }, 
            { "PRESS", OnCassetto_Premi }, 
            { "PULL", OnCassetto_Apri },
			{ "MOVE", OnCassetto_SpintaUp },
			{ "OBSERVE", OnCassetto_Observe } });
    }



    public void setupCollectableItems()
    {
        velenoIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_Veleno", "TAKE", UseActionItemCollected);

        antidotoIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_Antidoto", "TAKE", UseActionItemCollected);

    }




    #endregion

    #region EVENTs

    public void OnSerratura(ActionLogic action)
    {
        Debug.Log("------>SERRATURA.CLICK");
        ((AMCARC08_SFI01_BaseState)_stateManager.Current).OnSerratura();
    }

    public void OnPieceAPicked(ActionLogic action)
    {
        // The element's Def.ID doubles as the scene object name, e.g. "pieceA3" leads to the
        // target "pieceB3".
        string name = action.parent.parentElement.Def.ID;
        GameObject go = GameObject.Find(name);
        PieceScript ps = go.AddComponent<PieceScript>();

        string pieceBName = name.Replace("pieceA", "pieceB");

        GameObject targetGO = GameObject.Find(pieceBName);
        // Assigned right after AddComponent, before PieceScript.Update can run, so Update never
        // sees a null target.
        ps.target = targetGO.transform;

       // pieceB becomes a takeable view only after its pieceA has been picked.
       IAdventureElementView pieceBIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject(targetGO.name, "TAKE", OnPieceBPicked);
       piecesBIO[pieceBName] = pieceBIO;


       // Random.Range with ints excludes the upper bound, so the suffix is 1 or 2.
       PlaySoundFromSfx("metallo staccato_" + UnityEngine.Random.Range(1, 3), 1.0f);

    }

    public void OnPieceBPicked(ActionLogic action)
    {
        if (_stateManager.Current is AMCARC08_SFI01_State4)
        {
            string name = action.parent.parentElement.Def.ID;
            // Only names containing "pieceB1" reach State4.UsePiece; other pieces get a line, and
            // any pick outside State4 gets a different line.
            if (name.Contains("pieceB1"))
            {
                ((AMCARC08_SFI01_State4)_stateManager.Current).UsePiece(name);
            }
            else
            {
                Talk("770", "AMCARC08_SFI01_diag01");
            }
        }
        else
        {
            Talk("771", "AMCARC08_SFI01_diag02");
        }
    }

    public void OnCassetto_Colpisci(ActionLogic action)
    {
        ((AMCARC08_SFI01_BaseState)_stateManager.Current).OnCassettoColpisci();
    }

    public void OnCassetto_Apri(ActionLogic action)
    {
        ((AMCARC08_SFI01_BaseState)_stateManager.Current).OnCassettoApri();
    }


    public void OnCassetto_Premi(ActionLogic action)
    {
        ((AMCARC08_SFI01_BaseState)_stateManager.Current).OnCassettoPremi();
    }

	
	    public void OnCassetto_SpintaUp(ActionLogic action)
    {
        ((AMCARC08_SFI01_BaseState)_stateManager.Current).OnCassettoSpintaUp();
    }
	
	
    public void OnCassetto_Observe(ActionLogic action)
    {
        Talk("769", "AMCARC08_SFI01_diag00");
    }



    public void UseActionItemCollected(ActionLogic action)
    {
        #region SEPARATION_SCENE
        if (inventory != null)
        {
            // The element is moved to IN_INVENTORY before its ID is added; adding fires OnItemAdd
            // and therefore SyncSceneWithInventory.
            action.parent.parentElement.ChangeState("IN_INVENTORY");
            inventory.AddItem(action.parent.parentElement.Def.ID);
        }


        if (inventory.HasChild("ITEM_Veleno") && inventory.HasChild("ITEM_Antidoto") && !endFlag)
        {
            SuccessWithoutExit();
            // A 4-second linear ease from 0 to 1 serves only as a timer; its completion callback
            // calls Exit after SuccessWithoutExit.
            Easing.easeFloat(0.0f, 1.0f, 4.0f, EasingType.Linear).setOnEasingComplete(delegate
            {
                Exit();
            }
           );

        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Checks both items on every call rather than just the added element, so one call handles any
    /// number of already-held items.
    /// </summary>
    protected void SyncSceneWithInventory(AdventureElementLogic element, object args)
    {
        if (inventory.HasChild("ITEM_Veleno"))
        {
			if(!velenoTalk)
			{
			(Adventure.current.view as AdventureView_Default).ZoomOnGenericItem("ITEM_Veleno",AdventureLogicUtils.Self.currentCharacterElement,"776","AMCARC08_SFI01_diag06",true);
            Talk("776", "AMCARC08_SFI01_diag06");
			}
			velenoTalk = true;
            // The holder object for the item is looked up by prefix plus ID and destroyed on each
            // call while the item is held.
            GameObject.Destroy(GameObject.Find(AdventureViewNames.VIEWOF_HOLDER_PREFIX + "ITEM_Veleno"));
        }
        if (inventory.HasChild("ITEM_Antidoto"))
        {
			if(!antidotoTalk)
			{
			(Adventure.current.view as AdventureView_Default).ZoomOnGenericItem("ITEM_Antidoto",AdventureLogicUtils.Self.currentCharacterElement,"777","AMCARC08_SFI01_diag07",true);
            Talk("777", "AMCARC08_SFI01_diag07");
			}
			antidotoTalk = true;
          	GameObject.Destroy(GameObject.Find(AdventureViewNames.VIEWOF_HOLDER_PREFIX + "ITEM_Antidoto"));
        }
	
	}

}

/// <summary>
/// Moves its own object toward target each frame; once close enough, it hides itself, shows the
/// target and drops its collider.
/// </summary>
public class PieceScript : MonoBehaviour
{
    public Transform target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float positionDelta = (gameObject.transform.position - target.position).magnitude;
        float scaleDelta = (gameObject.transform.localScale - target.localScale).magnitude;

        // Only position and scale are tested against 0.05, not rotation; the renderer check makes
        // the swap happen once.
        if (positionDelta < 0.05f && scaleDelta < 0.05f)
        {
            if (gameObject.renderer.enabled)
            {
                gameObject.renderer.enabled = false;
                target.renderer.enabled = true;
                Destroy(gameObject.collider);
            }
        }
        else
        {
            // Each frame covers the 5 * deltaTime share of the remaining gap, about 8% at 60 fps,
            // so the approach slows as it nears the target.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, target.position, 5.0f * Time.deltaTime);
            gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, target.rotation, 5.0f * Time.deltaTime);
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, target.localScale, 5.0f * Time.deltaTime);
        }
    }
}
