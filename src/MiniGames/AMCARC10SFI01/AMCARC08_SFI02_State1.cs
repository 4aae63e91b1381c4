/*
 * Scraping phase. Coltello follows the cursor, and each frame the mouse is held on
 * IncrostazioneProva copies a 40 by 40 block from one of Incrostazione2 to Incrostazione6 into a
 * working texture. The source moves further along that series as counter_temporizzazione rises.
 * When the counter passes nine times goalTimer, or a solver step runs, the surface is finished and
 * the state moves to State2. Exit gives ITEM_Coltellino back to the inventory.
 */
namespace MiniGames.AMCARC10SFI01 {
	using UnityEngine;
	
	
	using PelveTec.States;
	using PelveTec.AdventureEngine;
	using PelveTec.AdventureEngine.ViewModes.Default;
	
	public class AMCARC08_SFI02_State1 : AMCARC08_SFI02_BaseState {
		
		private GameObject _incrostazione;
		private GameObject _incrostazione2;
		private GameObject _incrostazione3;
		private GameObject _incrostazione4;
		private GameObject _incrostazione5;
		private GameObject _incrostazione6;
		
		private GameObject _incrostazioneProva;
		
		private GameObject _coltello;
		private GameObject _coltelloPos;
		
		/// <summary>
		/// Base unit of the scraping counter. Thresholds of 200, 400, 600 and 800 pick the source
		/// texture, and 1800 ends the phase.
		/// </summary>
		private int goalTimer = 200;
		
		
		private Color[] colori;
		
		
		
		
		ParticleSystem particle1;
		ParticleSystem particle2;
		ParticleSystem particle3;
		
		/// <summary>
		/// Grows only while scraping is under way; nothing in this state lowers it.
		/// </summary>
		float counter_temporizzazione;
		
		Texture2D tempTex;
		Texture2D tex;
		
		
		public AMCARC08_SFI02_State1(AMCARC08_SFI02 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();		
			
			AdventureElementViewBehaviour AMCARC08SFI02incrostazioneView = GameObject.Find("incrostazione").GetComponent<AdventureElementViewBehaviour>();
			
			_incrostazione = GameObject.Find("Incrostazione1");
			_incrostazione2 = GameObject.Find("Incrostazione2");
			_incrostazione3 = GameObject.Find("Incrostazione3");
			_incrostazione4 = GameObject.Find("Incrostazione4");
			_incrostazione5 = GameObject.Find("Incrostazione5");
			_incrostazione6 = GameObject.Find("Incrostazione6");
			
			_incrostazioneProva = GameObject.Find("IncrostazioneProva");
			
			_coltello = GameObject.Find("Coltello");
			_coltelloPos = GameObject.Find("ColtelloPos");
			
			
			_coltello.renderer.enabled = true;
			
			
			Color color_transparent = new Color (0.0f, 0.0f, 0.0f, 0.0f); 

			colori = new Color[1600];
			for(int i = 0; i < 1600; i++)
			{
			colori[i] = color_transparent;
			}
			
			
			particle1 = GameObject.Find("Particle1").GetComponent<ParticleSystem>();
			particle2 = GameObject.Find("Particle2").GetComponent<ParticleSystem>();
			particle3 = GameObject.Find("Particle3").GetComponent<ParticleSystem>();
			
			particle1.enableEmission = false;
			particle2.enableEmission = false;
			particle3.enableEmission = false;
			
			//Texture2D originale
			tempTex = new Texture2D (1024,1024, TextureFormat.ARGB32, false);
			tempTex.filterMode = FilterMode.Point;
			
			// Filling the whole 1024 by 1024 texture needs the texture of Incrostazione1 to have
			// exactly that many pixels, otherwise SetPixels rejects the array. Apply then uploads
			// the copied pixels.
			tempTex.SetPixels(( (Texture2D)_incrostazione.renderer.sharedMaterial.mainTexture).GetPixels());

			_incrostazioneProva.renderer.sharedMaterial.mainTexture = tempTex;
			tempTex.Apply();
			
			// Removes the incrostazione view element that the parent added in its Initialize.
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(AMCARC08SFI02incrostazioneView,true);
			
			CheckState();
		}
		
		
		
		
		private void CheckState()
		{
			if (AdventureLogicUtils.Self.currentSceneElement.IsState("GRATTATO"))
			{
				Object.Destroy(particle1);
				Object.Destroy(particle2);
				Object.Destroy(particle3);
				Object.Destroy(_coltello);
				
				if (_incrostazioneProva.audio.isPlaying)
				{
					_incrostazioneProva.audio.Stop();
				}
				_incrostazioneProva.collider.enabled = false;
				_incrostazioneProva.renderer.material = _incrostazione6.renderer.material;
				_stateManager.Change( new AMCARC08_SFI02_State2(_parent));

			}
		}
		
		public override void OnColtellinoDrop(string inventoryID, string itemAID, string itemBID)
		{
				Debug.Log("Devo finire di grattare il muro prima!");
				_parent.Talk("850","850");
		}
		

		public override void Exit()
		{
			// Gives back the knife that State0 moved into the scene, for the case where the
			// mini-game closes during scraping.
			AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem("ITEM_Coltellino");
			Adventure.current.logic.GetElementByID("ITEM_Coltellino").ChangeState("IN_INVENTORY");
		}
		
		public override void Update()
		{
			base.Update();
			
			
			
			// The cursor is projected into the world and pinned to a fixed x, so ColtelloPos
			// follows the mouse in a plane of constant x.
			Vector3 tempVec = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			tempVec.x = -8.68038f;
			
			_coltelloPos.transform.position = tempVec;
			
			// Scraping happens only while the left button is down and the input manager reports
			// IncrostazioneProva under the cursor. Its hit supplies the contact point.
			if (Input.GetMouseButton(0) && Adventure.current.ui.inputManager.GetOver() == _incrostazioneProva)
			{
				particle1.enableEmission = true;
				particle2.enableEmission = true;
				particle3.enableEmission = true;
				RaycastHit _hit = Adventure.current.ui.inputManager.hit;
				
				if (!_incrostazioneProva.audio.isPlaying)
				{
					_incrostazioneProva.audio.Play();
				}
				
				particle1.transform.position = new Vector3(particle1.gameObject.transform.position.x, _hit.point.y, _hit.point.z);
				particle2.transform.position = new Vector3(particle1.gameObject.transform.position.x, _hit.point.y, _hit.point.z);
				particle3.transform.position = new Vector3(particle1.gameObject.transform.position.x, _hit.point.y, _hit.point.z);
				
				Vector2 uvWallHit;
				
				// The surface is mapped along z and y. u runs from 0 to -1 across the collider's z
				// extent, and v runs from 0 to 1 up its y extent.
				uvWallHit.x = -(_hit.point.z-_hit.collider.bounds.min.z)/_hit.collider.bounds.size.z;
				uvWallHit.y = (_hit.point.y-_hit.collider.bounds.min.y)/_hit.collider.bounds.size.y;
				
				// Example with goalTimer at 200: a counter of 450 is above 400 but not above 600,
				// so Incrostazione4 is the source.
				if (counter_temporizzazione > goalTimer*4)
				{tex = (Texture2D)_incrostazione6.renderer.sharedMaterial.mainTexture;}
				else if (counter_temporizzazione > goalTimer*3)
				{tex = (Texture2D)_incrostazione5.renderer.sharedMaterial.mainTexture;}
				else if (counter_temporizzazione > goalTimer*2)
				{tex = (Texture2D)_incrostazione4.renderer.sharedMaterial.mainTexture;}
				else if (counter_temporizzazione > goalTimer)
				{tex = (Texture2D)_incrostazione3.renderer.sharedMaterial.mainTexture;}
				else
				{tex = (Texture2D)_incrostazione2.renderer.sharedMaterial.mainTexture;}
				

				tex.filterMode = FilterMode.Point;
				
				tempTex.filterMode = FilterMode.Point;
				
				// Adding 1024 turns the negative u back into a column, so with a 1024-wide texture
				// u = -0.25 gives 768. Both coordinates are clamped to keep the 40 by 40 block
				// inside the texture; for example, a column of 1000 becomes 984.
				int px = Mathf.Clamp(1024 + (int)(uvWallHit.x * tex.width), 0, tex.width - 40);
				int py = Mathf.Clamp((int)(uvWallHit.y * tex.height), 0, tex.height - 40);
				
				// Copies the source pixels at the same spot into the working texture, which shows
				// that stage under the cursor. Apply has to run each frame for the change to
				// appear.
				colori = tex.GetPixels(px, py, 40, 40);
				
				tempTex.SetPixels(px, py, 40, 40, colori);
				
				tempTex.Apply();
				
				// The step depends on frame time. At 60 fps dt_clamp is 1 and the counter gains
				// about 1 per frame, so reaching 1800 takes roughly 30 seconds of scraping. At 25
				// fps dt_clamp is 2 and each frame adds 4.8.
				int dt_clamp = (int) Mathf.Clamp(Time.deltaTime * 60 ,1,50);
				
				counter_temporizzazione += dt_clamp * 60 * Time.deltaTime;
				
				Debug.Log( counter_temporizzazione +" DT:" + dt_clamp + "   dt" + Time.deltaTime) ;		
				
				
			}
			else
			{
				// With the button up or the cursor off the surface, emission and sound stop but
				// the counter keeps its value.
				particle1.enableEmission = false;
				particle2.enableEmission = false;
				particle3.enableEmission = false;
				if (_incrostazioneProva.audio.isPlaying)
				{
					_incrostazioneProva.audio.Stop();
				}
			}
			
			// This is checked every frame, so the finish runs as soon as the counter passes 1800.
			// It shows the material of Incrostazione6 and hands over to State2.
			if (counter_temporizzazione > goalTimer*9)
			{
				Object.Destroy(particle1);
				Object.Destroy(particle2);
				Object.Destroy(particle3);
				Object.Destroy(_coltello);
				
				if (_incrostazioneProva.audio.isPlaying)
				{
					_incrostazioneProva.audio.Stop();
				}
				
				_incrostazioneProva.collider.enabled = false;
				_incrostazioneProva.renderer.material = _incrostazione6.renderer.material;
				_stateManager.Change( new AMCARC08_SFI02_State2(_parent));
			}
	
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			
			
			// Solver shortcut: paints the fully scraped texture of Incrostazione6 at once instead
			// of advancing the counter, then does the same cleanup as the finish in Update.
			tempTex.SetPixels(((Texture2D)_incrostazione6.renderer.sharedMaterial.mainTexture).GetPixels());

			_incrostazioneProva.renderer.sharedMaterial.mainTexture = tempTex;
			tempTex.Apply();
				
			Object.Destroy(particle1);
			Object.Destroy(particle2);
			Object.Destroy(particle3);
			Object.Destroy(_coltello);
			
			if (_incrostazioneProva.audio.isPlaying)
			{
				_incrostazioneProva.audio.Stop();
			}
			
			_incrostazioneProva.collider.enabled = false;
			_stateManager.Change( new AMCARC08_SFI02_State2(_parent));
		}
			
	}
	
}
