#undef TESTERCONSOLE
#define TESTERCONSOLE
using UnityEngine;
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine.ViewModes.Default;



namespace PelveTec.AdventureEngine.UIs.PC
{ 
	public class GUIInventoryItem : GUIGadget
	{							
		public AdventureElementLogic logicItem;
		protected string GUIID;		
		public GUIInventory parentGUI;		
		public int index;
		protected Vector2 _originalPosition;
		protected EvilGuiImageButton _imageButton;		
		protected bool _rolledOver;
		protected int _iconSize = 64; 
		public AccessibileSelectableInventoryItem accessibleScript;
		public AdventureElementViewBehaviour elementScript;	
		
		protected bool _dragging;
		protected float _starDraggingTime;
		protected bool _starDragging;		
		
		protected GameObject _prefab;
		
		private bool _alreadyListeningChildChange;
		
		public GUIInventoryItem()
		{			
		}				
		
		public static GUIInventoryItem CreateFromLogic(GUIInventory parentGUI_, AdventureElementLogic logicItem_, int index)
		{			
			GUIInventoryItem guiI = new GUIInventoryItem();
			guiI.parentGUI = parentGUI_;
			guiI.logicItem = logicItem_;
			guiI.index = index;						
			guiI.Initialize();
			return guiI;
		}
				
		public void Initialize()
		{
			GUIID = "GUIInvenoryItem" + index;
			
			Texture2D texture = ResourcesManager.Self.LoadGUIInventoryItemTexture(logicItem.Def.ID) as Texture2D;
			
			int py = 60;										
			if(IsSmall())
			{
				py = 76;				
			}
			
			int extraX = 0;
			if(IsSmall())
			{
				extraX = 6;
			}
			
			Vector3 pos = new Vector3(_iconSize / 2 + (index * GUIInventory.ITEMSPACE) + extraX, py);
			_originalPosition = pos;
			_imageButton = EvilGuiImageButton.create(GUIID + "." + logicItem.Def.ID + "_" + index, texture, (int)pos.x, (int)pos.y, _iconSize, _iconSize, _iconSize, _iconSize, parentGUI.itemcontainer, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			_imageButton.setSkin("InventoryItem");			
			_imageButton.imageScript.horizontalAlign = EvilGuiComponent.Align.Middle;
			_imageButton.imageScript.verticalAlign = EvilGuiComponent.Align.Middle;
			
			_imageButton.registerDelegate("onMouseDown", hClickDown);
			_imageButton.registerDelegate("onMouseUp", hClickUp);
			_imageButton.registerDelegate("onMouseEnter", hEnter);
			_imageButton.registerDelegate("onMouseExit", hExit);			
			
			accessibleScript = _imageButton.gameObject.AddComponent<AccessibileSelectableInventoryItem>();
			accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_INVENTORY;
			accessibleScript.accessibilityLayer = AdventureViewNames.ACCESSIBILITYLAYER_INVENTORY;
			
			accessibleScript.OnSelect += Rollover;
			accessibleScript.OnDeSelect += Rollout;			
			accessibleScript.Initialize();
			
			elementScript = _imageButton.gameObject.AddComponent<AdventureElementViewBehaviour>();
			elementScript.logicElementID = logicItem.Def.ID;
						
			elementScript.logic = logicItem;			
			elementScript.accessibilityLayer = AdventureViewNames.ACCESSIBILITYLAYER_INVENTORY;
						
			if(Adventure.current.view != null)
			{
				Adventure.current.view.AddElement(elementScript);						
			}		
						
			_imageButton.gameObject.AddComponent<UpdaterScript>().OnLateUpdate += hUpdate;
			
			if(IsSmall())
			{
				_imageButton.imageScript.transform.localScale = Vector3.one * 0.75f;
			}				

			CreateChilds();
		}
		
		
		public void hUpdate()
		{
			AdventureView_Default advView = Adventure.current.view as AdventureView_Default;		
			if(advView == null)
			{
				return;
			}

			// MANAGE DRAGGING OVER INVENTROY ITEMS
			if(_starDragging)
			{
				_starDraggingTime += Time.deltaTime;
			}
			else
			{
				_starDraggingTime = 0;
			}
			
			if( (_starDraggingTime > 0.5f) || (_starDragging && (parentGUI.scrollSpeedY > 5)) )
			{		
				if(!_dragging)
				{				
					if(!(advView.StateManager.Current is AdventureView_Default_State_DraggingItems))
					{
						AdventureView_Default_State_DraggingItems draggingState = advView.ChangeState<AdventureView_Default_State_DraggingItems>();
						draggingState.currentDraggingItem = logicItem;
						draggingState.currentDraggingMode = AdventureView_Default_State_DraggingItems.MODE.MOUSE;
					}
					
					_dragging = true;
					elementScript.enabled = false;
					_imageButton.setParent(parentGUI.container.gameObject.transform);
					_starDragging = false;
				}
			}
			else
			{
				if(parentGUI.scrollSpeedX > 5 && parentGUI.scrollSpeedY < 5f)
				{
					_starDraggingTime = 0;
					_starDragging = false;	
					
					if(!(advView.StateManager.Current is AdventureView_Default_State_InventoryNavigation))
					{
						advView.ChangeState<AdventureView_Default_State_InventoryNavigation>();												
						Adventure.current.ui.DestroyGUIActions();
					}
				}					
			}
						
			if(advView.StateManager.Current is AdventureView_Default_State_DraggingItems)
			{
				AdventureView_Default_State_DraggingItems draggingState = (AdventureView_Default_State_DraggingItems)advView.StateManager.Current;
				if(draggingState.currentDraggingItem == this.logicItem)
				{					
					_dragging = true;					
					elementScript.enabled = false;					
					_imageButton.setParent(null);		
					EvilGui.instance().removeScannable(_imageButton);								
					
					elementScript.accessibilityLayer = AdventureViewNames.ACCESSIBILITYLAYER_PAUSE;
					accessibleScript.layer = accessibleScript.accessibilityLayer =  AdventureViewNames.ACCESSIBILITYLAYER_PAUSE;
				}
			}
			else
			{
				if(_dragging)
				{					
					parentGUI.OnInventoryLogicChange();
				}				
				_dragging = false;
			}

			if(_dragging)
			{		
				// Setting position of dragged element using inputManager, as OnDrag() do not work with EvilGui
				if( !AdventureConfig.AccessibilityToggle)
				{
					_imageButton.x = (int)Adventure.current.ui.inputManager.Position.x - _iconSize/2;			
					_imageButton.y = Screen.height - (int)Adventure.current.ui.inputManager.Position.y - _iconSize/2;		
					_imageButton.imageScript.zorder = parentGUI.container.zorder + 1000;			
					_imageButton.imageScript.renderer.material.renderQueue = 10000;
				}
							
				if(Input.GetMouseButtonUp(0) || PelveTec.Accessibiliy.AccessibilityManager.currentKeyb.OnOk() )
				{
					elementScript.enabled = true;
					_imageButton.x = (int) _originalPosition.x;
					_imageButton.y = (int) _originalPosition.y;
					parentGUI.OnInventoryLogicChange();					
				}						
				
				_imageButton.drawComponent(true);				
			}
			
						
			if(_drawTextureToggle)
			{
				_drawTextureCount++;
				if(_drawTextureCount > 5)
				{
					DrawTextureOfChilds();
					_drawTextureToggle = false;					
				}				
			}			
		}
						
		public void Destroy()
		{
			if(accessibleScript != null)
			{
				accessibleScript.OnSelect -= Rollover;	
				accessibleScript.OnDeSelect -= Rollout;	
			}	
			
			EvilGui.instance().destroyGui(GUIID); 			
			
			if(Adventure.current.view != null)
			{
				Adventure.current.view.RemoveElement(elementScript);
			}
						
			if(_prefab != null)
				GameObject.Destroy(_prefab);
			
			if(_alreadyListeningChildChange)
				logicItem.OnChildsChange -= hItemChildsChange;
		}
		
		public void CreateChilds()
		{
			if(logicItem == null)
				return;
			
			if(AdventureConfig.NoGfxToggle)
				return;
			
			if(!_alreadyListeningChildChange)
			{
				logicItem.OnChildsChange += hItemChildsChange;
				_alreadyListeningChildChange = true;
			}
				
			if(!logicItem.HasChilds())
				return;
			
			if(_prefab != null)
				GameObject.Destroy(_prefab);
			_prefab = ResourcesManager.Self.GetItemGameObjectFromPrefab(logicItem.Def.ID);
			if(_prefab == null)
				return;
			#if TESTERCONSOLE
			Debug.LogError("-->CREATE GO PER ITEM " + logicItem);
			#endif
				
			_prefab.transform.parent = _imageButton.gameObject.transform;
			_prefab.transform.localPosition = Vector3.zero;
			
			_imageButton.imageScript.renderer.enabled = false;
			
			List<Transform> childsOfPart = GameObjectUtils.GetChildsWithNameStartWith(AdventureViewNames.CHILDOF_ITEM_PART_PREFIX, _prefab.transform);
			foreach (Transform ch in childsOfPart)
			{									
				string partName = ch.name.Replace(AdventureViewNames.CHILDOF_ITEM_PART_PREFIX, string.Empty);
				
				if(logicItem.HasChild(partName))
				{
					ch.gameObject.SetActiveRecursively(true);
				}
				else
				{									
					ch.gameObject.SetActiveRecursively(false);
				}
			}
			
			_drawTextureToggle = true;
			_drawTextureCount = 0f;
		}
		
		public void hItemChildsChange(AdventureElementLogic element, object args)
		{
			try
			{
				CreateChilds();
			}
			catch(Exception e)
			{				
				Debug.LogException(e);
			}
		}
		
		private bool _drawTextureToggle;
		private float _drawTextureCount;
		private Texture2D _childsTexture;
		private void DrawTextureOfChilds()
		{
			RenderTexture tex = ResourcesManager.Self.LoadGUIInventoryItemTexture(logicItem.Def.ID) as RenderTexture;
			Texture2D tex2d = new Texture2D(tex.width, tex.height);
			RenderTexture.active = tex;
			
			tex2d.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
			tex2d.Apply();

			if(_imageButton == null)
				return;
			if(_imageButton.imageScript == null)
				return;
			
			_imageButton.imageScript.setImage(tex2d);
			if(_childsTexture != null)
				UnityEngine.Object.Destroy(_childsTexture);
			_childsTexture = tex2d;
			_imageButton.imageScript.drawComponent(true);
			_imageButton.imageScript.renderer.enabled = true;
			#if TESTERCONSOLE
			Debug.LogError("-->TEXTURE SET PER ITEM " + logicItem);			
			#endif
			RenderTexture.active = null;
		}
				
		// handlers
        public void hClickDown(Vector3 coords, EvilGuiComponent cmp)
        {			
			AdventureView_Default advView = (AdventureView_Default)Adventure.current.view;
			if(advView == null)
			{
				return;
			}
			if(advView.StateManager.Current is AdventureView_Default_State_InventoryNavigation)
			{
				Adventure.current.ui.enabled = false;
				ClickDown();
			}
        }
		
		public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
        {						
			ClickUp();
			Adventure.current.ui.enabled = true;
        }
				
		public void hEnter(Vector3 coords, EvilGuiComponent cmp)
        {			
			if( !AdventureConfig.AccessibilityToggle)
			{
				Rollover();
			}			
        }
		
		public void hExit(Vector3 coords, EvilGuiComponent cmp)
        {			
			if( !AdventureConfig.AccessibilityToggle)
			{
				Rollout();
			}						
        }
		
		// actual logic behaviour, separated from hanlder so can be used with accessibility		
		public void ClickDown()
		{						
			_starDragging = true;						
			Debug.Log("CLICK");
			elementScript.Click();			
		}
		
		public void ClickUp()
		{					
			_starDragging = false;				
			_dragging = false;
			_imageButton.setParent(parentGUI.itemcontainer.gameObject.transform);		
		}		
		
		public void Rollover()
		{						
			if(_dragging)
				return;
			
			if(_rolledOver)
				return;
			
			_rolledOver = true;										
			float endsize = 1.1f;
			if(IsSmall())
			{
				endsize = 0.8f;							
			}						
			
			Easing.easeFloat(_imageButton.imageScript.transform.localScale.x, endsize, 0.2f, EasingType.InOutCubic).
			setOnEasingProgressFloat(				
				delegate(Easing easing, float val) {
					if(!_rolledOver) return;
					if(_imageButton != null)
					{
					_imageButton.imageScript.transform.localScale = Vector3.one * val;	
					}
			}
			);			
			
			if(!GUIInventory.hidden)
			{
				Adventure.current.view.selectionManager.Select(logicItem);			
			}
		}
		
		public void Rollout()
		{				
			if(AdventureViewSelectionManager.Self.selectedLogicElement == this.logicItem)
			{			
				// if the current selected item is this one, we deselect it.								
				AdventureViewSelectionManager.Self.Select(null);
			}			
			
			if(_dragging)
				return;
						
			if(!_rolledOver)
				return;
			
			_rolledOver = false;	
			
			float endsize = 1f;
			if(IsSmall())
			{
				endsize = 0.75f;							
			}						
			Easing.easeFloat(_imageButton.imageScript.transform.localScale.x, endsize, 0.2f, EasingType.InOutCubic).
			setOnEasingProgressFloat(				
				delegate(Easing easing, float val) {
					if(_rolledOver) return;
					if(_imageButton != null)
					{					
						_imageButton.imageScript.transform.localScale = Vector3.one * val;					
					}
			});
		}					
	}
}
