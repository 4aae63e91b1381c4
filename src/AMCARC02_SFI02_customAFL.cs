/*
 * Runs a drag-and-drop puzzle where seven piece items become textured quads that the player drags
 * onto seven fixed slots. The items come from the inventory or are already stored in the scene.
 * CreatePezzuola builds each quad and hands it to Drop, which snaps it to the nearest unlocked
 * slot; a piece landing on the slot whose key matches the digit in its name is locked and fades to
 * opaque. Update glides every resting piece toward its slot, while UpdateState_0 runs the intro
 * camera move, picking, dragging and panning. When CheckSuccess counts seven correct pieces, the
 * state classes drive UpdateState_1 and UpdateState_2 to fade a final phrase in and out.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.States;
using PelveTec.AdventureEngine;
using MiniGames.AMCARC02SFI02;

	public class AMCARC02_SFI02 : InteractiveBackGround {		
		private GameObject _eymerichOnWindow;
		private GameObject _windowPlane;
		
		private Vector3 _animIntroCameraPos_start = new Vector3(1.338376f, 2.561282f, 11.32489f);
		private Vector3 _animIntroCameraRot_start = new Vector3(4.488001f, 189.8862f, 357.9463f);
		
		private Vector3 _animIntroCameraPos_end = new Vector3 (-0.4441154f, 2.574743f, 10.78762f);
		private Quaternion _animIntroCameraRot_end = Quaternion.Euler(new Vector3(3.946745f, 177.549f, 357.0354f));	
		private Vector3 _eymerichOnWindow_end 	= new Vector3(-2.498226f, 1.513447f, 6.204315f);
		private Vector3 _windowPlane_end 		= new Vector3(-0.810638f, 2.364146f, 6.793257f);		
		/// <summary>
		/// Seconds spent in state 0; the camera starts easing in after 0.5 and input is ignored
		/// until 2.
		/// </summary>
		private float _animTime;
		
		
		
		/// <summary>
		/// Correct slot positions keyed "1" to "7"; a piece named PezzuolaN belongs to key N, and
		/// every slot lies at z = 7, the depth PutOnMouse also uses.
		/// </summary>
		protected Dictionary<string, Vector3> _hardcodedSlots = new Dictionary<string, Vector3>();
		protected Dictionary<string, GameObject> _pezzuoleOnScene = new Dictionary<string, GameObject>();
		/// <summary>
		/// Slot each piece was last dropped on, keyed by piece name; Update glides pieces toward it
		/// and CheckSuccess reads it.
		/// </summary>
		protected Dictionary<string, Vector3> _pezzuole_slot = new Dictionary<string, Vector3>();
		/// <summary>
		/// Slots holding a correctly placed piece, which Drop skips when searching for the nearest
		/// slot.
		/// </summary>
		private List<Vector3> _lockedSlots = new List<Vector3>();		
		
		
		
			
		
		/// <summary>
		/// True while Initialize restores stored pieces, so CreatePezzuola keeps their saved
		/// position instead of moving them to the cursor.
		/// </summary>
		private bool initiliazing;
		private GameObject _finalPhrase;
		/// <summary>
		/// Brightness of the final phrase, raised from 0 to 1 in state 1 and lowered back to 0 in
		/// state 2.
		/// </summary>
		private float _finalPhraseColor;	
		
		protected GameObject _pezzuolaDragging;	
		/// <summary>
		/// Seconds the current drag has lasted; a release counts only after 0.5 s, so letting go of
		/// the picking click does not end the drag at once.
		/// </summary>
		protected float _pezzualeDraggingTime;
		
		public override void Initialize ()
		{						
			base.Initialize ();	
			
			Camera.main.transform.position = _animIntroCameraPos_start;
			Camera.main.transform.rotation = Quaternion.Euler(_animIntroCameraRot_start);
			Camera.main.fov = 60;
			Camera.main.far = 130;			
			
			_eymerichOnWindow = GameObject.Find("EyemerichOnWindowPlane");
			_windowPlane = GameObject.Find("WindowBG");
			_finalPhrase = GameObject.Find("finalPhrase");
			
			
			_hardcodedSlots["1"] = new Vector3(-2.442552f, 0.8230758f, 7);
			_hardcodedSlots["2"] = new Vector3(-1.132342f, 1.086872f, 7);
			_hardcodedSlots["3"] = new Vector3(-2.810151f, 0.8915584f, 7);
			_hardcodedSlots["4"] = new Vector3(-1.444743f, 1.49997f, 7);
			_hardcodedSlots["5"] = new Vector3(-1.764719f, 0.6258267f, 7);
			_hardcodedSlots["6"] = new Vector3(-0.6298418f, 1.102877f, 7);
			_hardcodedSlots["7"] = new Vector3(-2.268442f, 1.499367f, 7);	 
			
			
			AdventureInventoryLogic inventory = AdventureLogicUtils.Self.currentCharacterElement.inventory;
			
			if(inventory != null) {				
			    // Pieces dropped from the inventory during play arrive through hDropItem; Destroy
			    // removes this handler again.
			    inventory.OnDrop += hDropItem;
			}
			
			// Rebuilds the pieces already stored as children of the scene element, skipping IDs
			// without "Pez" or with "EE".
			initiliazing = true;			
			bool atLeastOne = false;
			foreach(AdventureElementLogic el in AdventureLogicUtils.Self.currentSceneElement.childs){
				string checkString = el.Def.ID;
				if(checkString.Contains("Pez") == false){					
					continue;
				}
				if(checkString.Contains("EE") == true){					
					continue;
				}
				DropItem(el.Def.ID);
				
				atLeastOne = true;				
			}			
			
			initiliazing = false;
			
			
			_stateManager.Change(new AMCARC02_SFI02_State0 (this));
			
			
			// The opening line is said only when no piece was restored from the scene.
			if(!atLeastOne){
				Talk("793", "AMCARC02_SFI02_diag00");
			}
		}
		
		public override void Update(){
			base.Update ();
			
			// A lerp factor of 10 * deltaTime covers about a sixth of the remaining distance per
			// frame at 60 fps, so pieces ease into their slot instead of jumping.
			foreach(GameObject pez in _pezzuoleOnScene.Values){
				if(pez != _pezzuolaDragging){
					if(_pezzuole_slot.ContainsKey(pez.name)){
						Vector3 destPos = _pezzuole_slot[pez.name];
						pez.transform.position = Vector3.Lerp(pez.transform.position, destPos, 10*Time.deltaTime);
					}
				}
			}
		}
		
		public override void Destroy ()
		{
			foreach(GameObject go in _pezzuoleOnScene.Values){
				GameObject.Destroy(go);
			}
			
			AdventureInventoryLogic inventory = AdventureLogicUtils.Self.currentCharacterElement.inventory;			
			if(inventory != null) {
			    inventory.OnDrop -= hDropItem;
			}			
			base.Destroy();
		}
		
		
		private void PutOnMouse(GameObject go){							
			// Places the piece 100 px right of and below the cursor, 4.3 units from the camera,
			// then clamps it to the board: x in [-3, -0.3], y in [-0.4, 2.3], z fixed at 7.
			Vector3 mPos = new Vector3(Input.mousePosition.x + 100, Input.mousePosition.y -100, 4.3f);
			Vector3 worldMPos = Camera.main.ScreenToWorldPoint(mPos);
			
			go.transform.position = new Vector3(Mathf.Clamp(worldMPos.x, -3, -0.3f), Mathf.Clamp(worldMPos.y, -0.4f, 2.3f), 7);
			
		}
		
		
		public void UpdateState_0(){
			_animTime += Time.deltaTime;
			if(_animTime > 0.5f){
				Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, _animIntroCameraPos_end, 1.5f * Time.deltaTime);
				Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, _animIntroCameraRot_end, 1.5f * Time.deltaTime);
			}			
			
			if(_animTime < 2){
				return;
			}
			
			
			
			if(_pezzuolaDragging == null){				
				foreach(GameObject go in _pezzuoleOnScene.Values){
					if(Adventure.current.ui.inputManager.IsOver(go) && Input.GetMouseButtonDown(0)){						
						
						// A piece already resting on its own slot is not picked up; its collider
						// is removed instead.
						if(_pezzuole_slot.ContainsKey(go.name) && _pezzuole_slot[go.name] == _hardcodedSlots[go.name.Replace("Pezzuola", string.Empty)]){							
							if(go.collider != null){
								GameObject.Destroy(go.collider);
							}
						} else {
							_pezzuolaDragging = go;						
						}												
					}										
				}	
			}
			
			
			if(_pezzuolaDragging != null){
				PutOnMouse(_pezzuolaDragging);
								
				// The view pans with the cursor's offset from screen centre, clamped to -110..150
				// px horizontally and ±90 px vertically. For an x offset of 80, yaw drops by 2°,
				// the camera target moves 0.133 left, the Eymerich plane 0.2 left and the window
				// 0.267 left, giving parallax between the layers.
				float xMouseDelta = Mathf.Clamp(Input.mousePosition.x - (Screen.width/2), -110, 150);
				float yMouseDelta = Mathf.Clamp(Input.mousePosition.y - (Screen.height/2), -90, 90);
				Quaternion panView_rotation = Quaternion.Euler(_animIntroCameraRot_end.eulerAngles.x - yMouseDelta /40, _animIntroCameraRot_end.eulerAngles.y - xMouseDelta/40, _animIntroCameraRot_end.eulerAngles.z);				
				
				Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, panView_rotation, 5 * Time.deltaTime);				
				
				
				Vector3 panView_position = _animIntroCameraPos_end + new Vector3(-xMouseDelta/600, yMouseDelta/600, 0);
				Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, panView_position, 5 *Time.deltaTime);
				
				_eymerichOnWindow.transform.localPosition = _eymerichOnWindow_end + Vector3.left * (xMouseDelta/400);
				_windowPlane.transform.localPosition = _windowPlane_end + Vector3.left *(xMouseDelta/300);
				
				_pezzualeDraggingTime += Time.deltaTime;
				if(Input.GetMouseButtonUp(0) && _pezzualeDraggingTime > 0.5f){					
					Drop(_pezzuolaDragging);
				}				
			}									
		}
		
		public void UpdateState_1(){
			if(_finalPhraseColor < 1){
				// Tint rises by deltaTime per frame, so the fade-in takes about one second before
				// state 2 begins.
				GameObject.Find("finalPhrase").renderer.material.SetColor("_TintColor", new Color(_finalPhraseColor, _finalPhraseColor, _finalPhraseColor, 1));
				_finalPhraseColor += Time.deltaTime;
			} else {
				_stateManager.Change(new AMCARC02_SFI02_State2 (this));
			}
		}
		
		public void UpdateState_2(){
			if(_finalPhraseColor > 0){
				GameObject.Find("finalPhrase").renderer.material.SetColor("_TintColor", new Color(_finalPhraseColor, _finalPhraseColor, _finalPhraseColor, 1));
				_finalPhraseColor -= Time.deltaTime;
			} else {
				 _stateManager.Change(new AMCARC02_SFI02_Solved (this));
			}
		}
		
		
		/// <summary>
		/// Handler for the inventory's drop event; only the first item ID is used.
		/// </summary>
		public void hDropItem(string inventoryID, string itemAID, string itemBID){   
			DropItem(itemAID);
        }
				
		public GameObject DropItem(string itemAID){
			// Items that are not pieces go back to the inventory and get no quad; "ITEM_Pezzuola3"
			// passes and becomes "Pezzuola3".
			if(itemAID.Contains("Pez") == false || itemAID.Contains("EE") == true){
				AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem(itemAID);
				return null;
			}		
			
			
			string pezzulaName = itemAID.Replace("ITEM_", string.Empty);     			
			
			
			GameObject pezzuola = CreatePezzuola(pezzulaName);
						
			// Making the element a child of the scene lets the next Initialize rebuild this piece.
			AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID(itemAID));
			return pezzuola;
		}
		public void PutPezzuolaGOOnRightSlot(GameObject pezzuolaGO){
			if(pezzuolaGO == null){
				return;
			}
			// Used by the auto-solution: piece PezzuolaN gets slot N outright and that slot is
			// locked, with no nearest-slot search.
			string slotN = pezzuolaGO.name.Replace("Pezzuola", string.Empty);			
			_pezzuole_slot[pezzuolaGO.name] = _hardcodedSlots[slotN];			
			_lockedSlots.Add(_hardcodedSlots[slotN]);
			
			
			
			pezzuolaGO.AddComponent<PezzulaScriptLocked>();			
			
			CheckSuccess();
		}
		
		
		public void Drop(GameObject pezzuola){
			_pezzuolaDragging = null;
			_pezzualeDraggingTime = 0;		
			
			
			// The first key's slot is the fallback when every slot is locked; otherwise the loop
			// keeps the closest unlocked slot.
			float distanceMax = 1000;
			string slotKey = "1";
			foreach(string key in _hardcodedSlots.Keys){
				slotKey = key;
				break;
			}			
			Vector3 targetPoint = _hardcodedSlots[slotKey];						
			
			//find the closest slot
			foreach(Vector3 slot in _hardcodedSlots.Values){
				if(_lockedSlots.Contains(slot)){
					continue;
				}
				float distance = (pezzuola.transform.position - slot).magnitude;
				if(distance < distanceMax){
					distanceMax = distance;
					targetPoint = slot;
				}
			}			
			
			// The hint line plays when the first piece is placed, before any piece has a slot.
			if(_pezzuole_slot.Keys.Count <= 0){				
				Talk("797", "AMCARC02_SFI02_diag04");
			}
			_pezzuole_slot[pezzuola.name] = targetPoint;									
			
			// Only a drop onto the piece's own slot locks it: the fade component is added and the
			// slot joins the locked list.
			if(targetPoint == _hardcodedSlots[pezzuola.name.Replace("Pezzuola", string.Empty)]){		
				
				pezzuola.AddComponent<PezzulaScriptLocked>();	
				
				string slotId = string.Empty;
				foreach(string key in _hardcodedSlots.Keys){
					if(targetPoint == _hardcodedSlots[key]){
						slotId = key;
						break;
					}
				}					
				if(slotId != string.Empty){
					_lockedSlots.Add(_hardcodedSlots[slotId]);
				}
			}
			
			CheckSuccess();
			
			// Stores the current position, where the piece was released rather than its slot;
			// CreatePezzuola reads it back and drops the piece from there again.
			AdventureElementLogic el = Adventure.current.logic.GetElementByID("ITEM_"+pezzuola.name);
			if(el != null){
				el.variables.SetFloat("PositionX",pezzuola.transform.position.x);
				el.variables.SetFloat("PositionY",pezzuola.transform.position.y);
				el.variables.SetFloat("PositionZ",pezzuola.transform.position.z);
			}
		}
		
		public void CheckSuccess(){
			int successPiecesOnSlot = 0;
			foreach(string slotKey in _hardcodedSlots.Keys){
				string pezzulaCheck = "Pezzuola"+slotKey;
				if(_pezzuole_slot.ContainsKey(pezzulaCheck) && _pezzuole_slot[pezzulaCheck] == _hardcodedSlots[slotKey]){
					successPiecesOnSlot++;
				}
			}
			
			if(successPiecesOnSlot >= 7){
				
				_stateManager.Change(new AMCARC02_SFI02_State1(this));
			}
		}
		
		public GameObject CreatePezzuola(string pezzuolaName){
			// Normalizes the "Pezzula" spelling so the name and texture path always use
			// "Pezzuola".
			pezzuolaName = pezzuolaName.Replace("Pezzula", "Pezzuola");			
			
			Debug.Log("Load Pezzuola "+pezzuolaName);
			GameObject aGO = new GameObject ();
			Mesh mesh = new Mesh ();
			MeshFilter mFilter = aGO.AddComponent (typeof(MeshFilter)) as MeshFilter;
			PlaneMesh pMesh;
			pMesh = new PlaneMesh (2, 2);			
			pMesh.ApplyToMesh (mesh);
			mFilter.mesh = mesh;
			Renderer renderer = aGO.AddComponent (typeof(MeshRenderer)) as MeshRenderer;
			
			Material mat = new Material(Shader.Find("Particles/Alpha Blended"));
			mat.mainTexture = (Resources.Load("MiniGames/AMCARC02_SFI02/Textures/"+pezzuolaName) as Texture2D);
			renderer.material = mat;
			renderer.material.color = new Color(1,1,1,1);
			// Scale -1 with offset 1 mirrors the texture horizontally.
			renderer.material.mainTextureScale = new Vector2(-1, 1);
			renderer.material.mainTextureOffset = new Vector2(1, 0);
			aGO.transform.rotation = Quaternion.Euler(90, 0, 0);
			aGO.transform.localScale = Vector3.one * 1.5f;			
			BoxCollider coll = aGO.AddComponent(typeof(BoxCollider)) as BoxCollider;
			coll.size = Vector3.one * 0.25f;
			aGO.name = pezzuolaName;
			_pezzuoleOnScene[pezzuolaName] = aGO;
			
			// A copy parented to the piece and moved (1.7, 3, 0) in local space shows the "r"
			// texture at full alpha, while the main plane starts at alpha 0.2 until it is locked.
			GameObject z_axisPlane = GameObject.Instantiate(aGO) as GameObject;
			z_axisPlane.transform.parent = aGO.transform;
			
			
			z_axisPlane.transform.Translate(1.7f, 3, 0);
			z_axisPlane.renderer.material.mainTexture = (Resources.Load("MiniGames/AMCARC02_SFI02/Textures/"+pezzuolaName+"r") as Texture2D);
			
			
			aGO.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.2f));
			z_axisPlane.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1f));
			
			
			
			AdventureElementLogic el = Adventure.current.logic.GetElementByID("ITEM_"+pezzuolaName);						
			if(el != null){
				// A saved X of 0 counts as no saved position.
				float savedPositionX = el.variables.GetFloat("PositionX", 0);				
				if(savedPositionX != 0){
					Vector3 newPosition = new Vector3(savedPositionX, el.variables.GetFloat("PositionY",0),el.variables.GetFloat("PositionZ",0));
					aGO.transform.position = newPosition;
				} else {
					PutOnMouse(aGO);
				}
				
			} else {
				// making pezzzula follow the cursor
				PutOnMouse(aGO);
			}
			
			
			
			// A piece dropped during play always starts at the cursor, overriding any saved
			// position.
			if(!initiliazing){
				PutOnMouse(aGO);
			}
			// Dropping at once snaps the new piece to its nearest free slot and may lock it
			// immediately.
			Drop(aGO);				
			
			return aGO;
		}
	}
	
	/// <summary>
	/// Raises the tint alpha from 0.2 to 1 at one unit per second, then removes itself, leaving the
	/// piece opaque.
	/// </summary>
	public class PezzulaScriptLocked : MonoBehaviour{
		protected float alpha = 0.2f;
		
		
		// Use this for initialization
		void Start () {			
		}
		
		// Update is called once per frame
		void Update () {			
			renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alpha));
			
			alpha += Time.deltaTime;
			if(alpha > 1){
				Destroy(this);
			}
		}
	}
	
	
	public class PezzuolaScript : MonoBehaviour {
		
		
		// Use this for initialization
		public void Start () {
		}
		
		// Update is called once per frame
		public void Update () {
			
		}
		
		public void OnMouseDown(){
			
			
			
			
		}
	}
