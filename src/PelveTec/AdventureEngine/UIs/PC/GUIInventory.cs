/*
 * Builds a pull-down inventory bar along the top of the screen: a panel, an inner item strip, a
 * drag handle and two edge arrow images. Item buttons are rebuilt from the inventory logic's
 * children each time that logic reports a change. A per-frame update hooked to the handle's game
 * object reads the mouse, an accessibility key or top-border swipes to drag or toggle the panel,
 * and then scrolls the item strip. Show and Hide ease the panel's y position and move the view
 * into the inventory navigation state or back out of it. Only one instance is active at a time; it
 * and the hidden flag are kept in statics.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace PelveTec.AdventureEngine.UIs.PC
{
    public class GUIInventory : GUIGadget, IGUI, IGUIInventory
    {
        /// <summary>
        /// The single active instance; Create replaces it and DestroyCurrent clears it.
        /// </summary>
        protected static GUIInventory _lastGUIInventory;
        /// <summary>
        /// Fully transparent colour used to hide the arrow images.
        /// </summary>
        public static Color HiddenColor = new Color(0f, 0f, 0f, 0f);
        /// <summary>
        /// Static and shared by every instance; starts true so a new panel begins hidden, which
        /// matches the y of -164 given to the container in Initialize.
        /// </summary>
        protected static bool _hide = true;
        
        /// <summary>
        /// Item pitch used to turn the strip's x into a texture offset, e.g. x = -156 gives 156/78
        /// - 0.33 = 1.67.
        /// </summary>
        public const float ITEMSPACE = 78f;
        
        public AdventureInventoryLogic logicElement;
        protected string GUIID;
        public EvilGuiPanel container;
        public EvilGuiPanel itemcontainer;
        /// <summary>
        /// Each button is created with its list index, so the order here is the display order.
        /// </summary>
        protected List<GUIInventoryItem> _itemButtons = new List<GUIInventoryItem>();
        protected float width;
        /// <summary>
        /// Scroll width at 80 px per item; the scroll methods compare it with Screen.width to find
        /// how far the strip overflows.
        /// </summary>
        protected float realwidth;
        protected float _scrollTargetX;
        protected float _scrollX;
        protected EvilGuiImageButton headerHandler;
        protected AccessibleSelectableGUIComponent accessibleScript;
        
        protected bool _handerOver;
        
        public float scrollSpeedX;
        public float scrollSpeedY;
        
        protected EvilGuiImage btLeft;
        protected EvilGuiImage btRight;
        
        /// <summary>
        /// Last non-zero vertical input speed seen while the handle is held.
        /// </summary>
        protected float _nonZeroSpeedY = -1f;
        
        protected Vector3 _lastMousePosition = Vector3.zero;
        protected Vector3 _deltaMouse = Vector3.zero;
        
        /// <summary>
        /// Set by a handle press, the accessibility key or a swipe; the update methods act on it
        /// and then clear it.
        /// </summary>
        public bool _clickedOnHandler;
        
        private EvilGuiImageButton btSx;
        private EvilGuiImageButton btDx;
        private bool _overSx;
        private bool _overDx;
        private float _mobileOffsetX;
        
        protected Easing _easingShow;
        protected Easing _easingHide;
        
        public static GUIInventory current { get { return _lastGUIInventory; } }
        /// <summary>
        /// DestroyCurrent runs first, so the old GUI is torn down and _hide is reset to true before
        /// the new panel is built.
        /// </summary>
        public static GUIInventory Create()
        {
        
            DestroyCurrent();
            
            _lastGUIInventory = new GUIInventory();
            _lastGUIInventory.Initialize();
   
            return _lastGUIInventory;
            
        }
        /// <summary>
        /// Does nothing when no instance exists.
        /// </summary>
        public static void DestroyCurrent()
        {
            if (_lastGUIInventory != null)
            {
                _lastGUIInventory.Destroy();
                _lastGUIInventory = null;
                _hide = true;
            }
        }
        
        
        public int nItems { get { return _itemButtons.Count; } }
        
        public override string GetLabel()
        {
            // Label text id 838 in the current dialogue language; GetAudioID returns the same id
            // as a string.
            return ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), 838);

        }

        public override string GetAudioID()
        {
            return "838";
        }


        public bool isHidden { get { return _hide; } }
        /// <summary>
        /// Rebuilds the buttons at once, then subscribes so that later child changes rebuild them
        /// again; a null logic leaves the existing buttons in place.
        /// </summary>
        public void SetInventoryLogic(AdventureInventoryLogic logic)
        {
            logicElement = logic;
            OnInventoryLogicChange();
            if (logic != null)
            {
                logic.OnChildsChange += hInventoryItemsChanged;
            }
        }
        
        /// <summary>
        /// Clears the buttons and adds one per child, in order. With 5 children, width = 660 and
        /// realwidth = 400. Scroll then repositions the strip and updates the background offset for
        /// the new width.
        /// </summary>
        public void OnInventoryLogicChange()
        {
            if (logicElement == null) return;
            
            ClearItems();
            
            foreach (AdventureElementLogic el in logicElement.childs)
            {
                _itemButtons.Add(GUIInventoryItem.CreateFromLogic(this, el, _itemButtons.Count));
            }

            width = logicElement.childs.Count * 132;
            realwidth = logicElement.childs.Count *80;
            
            Scroll();
        }
        
        /// <summary>
        /// Handler for the logic's OnChildsChange: rebuilds the buttons and plays the inventory
        /// bell.
        /// </summary>
        public void hInventoryItemsChanged(AdventureElementLogic element, object args)
        {
            ClearItems();
            OnInventoryLogicChange();
        
			AdventureAccessibility.PlayBellInventory();
		}

		/// <summary>
		/// Destroys each button's GUI and then drops the list, so no stale button stays referenced.
		/// </summary>
		public void ClearItems()
        {
            foreach (GUIInventoryItem item in _itemButtons)
            {
                item.Destroy();
            }
            _itemButtons = new List<GUIInventoryItem>();
        }
        
        /// <summary>
        /// Creates the GUI hierarchy under GUIID, so Destroy can remove all of it by that id. The
        /// panel is 164 px tall and starts at y = -164, the same y Hide eases to.
        /// </summary>
        public void Initialize()
        {
            GUIID = "GUIInventoryContainer";
            
            container = EvilGuiPanel.create(GUIID + ".InventoryPanel", 0, -164, Screen.width, 164, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);

            container.componentClipArea.x = -0.01f;
            container.setSkin("InventoryContainerNEW");
            
            itemcontainer = EvilGuiPanel.create(GUIID + ".InventoryItemContainer", 0, 0, Screen.width, 164, container, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
            itemcontainer.componentClipArea.x = -0.01f;
            itemcontainer.setSkin("EmptyContainer");
            
            Texture2D tx = ResourcesManager.Self.LoadGUICommonTexture("headerHandleBIG") as Texture2D;
            // The handle is a child of the panel at bottom centre, so it moves with the panel as
            // the panel's y changes.
            headerHandler = EvilGuiImageButton.create(GUIID + ".headerHandler", tx, 0, -60, 128, 128, 128, 128, container, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Middle);
            headerHandler.setSkin("EmptyImageButton");
 			
			headerHandler.registerDelegate("onMouseEnter", hEnterInHandler);
            headerHandler.registerDelegate("onMouseExit", hExitFromHandler);
            
            // hUpdate runs once per frame for as long as the handle's game object exists.
            headerHandler.gameObject.AddComponent<UpdaterScript>().OnUpdate += hUpdate;


			// The accessible component is added unless both the accessibility toggle and simple
			// mode are on.
			if ((!AdventureConfig.AccessibilityToggle) || (!AdventureAccessibility.SimpleMode))
			{
				accessibleScript = headerHandler.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
				accessibleScript.layerPreset = AdventureViewNames.ACCESSIBILITYLAYER_IGNORE;
				accessibleScript.OnOk += ClickOnHandler;
				accessibleScript.OnSelect += SelectHandler;
			}
			// On a fresh instance logicElement is still null, so this returns at once until
			// SetInventoryLogic is called.
			OnInventoryLogicChange();
			
			// The swipe gestures are used only when the accessibility toggle is on; Destroy
			// unsubscribes under the same flag.
			if (AdventureConfig.AccessibilityToggle)
			{
				MobileGesturesListener.Self.OnSwipeFromTopBorder += hSwipeFromTopBorder;
				MobileGesturesListener.Self.OnSwipeFromTopBorderReverse += hSwipeFromTopBorderReverse;
			}		

			btLeft = EvilGuiImage.create(GUIID + ".btLeft", ResourcesManager.Self.LoadGUICommonTexture("inventorybtLeft"), 0, -28, 64, 64, container, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
			btRight = EvilGuiImage.create(GUIID + ".btRight", ResourcesManager.Self.LoadGUICommonTexture("inventorybtRight"), 0, -28, 64, 64, container, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			
			btLeft.setSkin("EmptyImageButton");
			btRight.setSkin("EmptyImageButton");
			
			// The arrows start transparent; MOBILEScroll fades them in while the strip is dragged.
			btLeft.setColor(new Color(0f, 0f, 0f, 0f));
			btRight.setColor(new Color(0f, 0f, 0f, 0f));
        }
        
        /// <summary>
        /// Unsubscribes the handlers before destroying the buttons and the GUI tree, so no event
        /// can reach a removed panel.
        /// </summary>
        public void Destroy()
        {
			if (accessibleScript != null)
			{
				accessibleScript.OnOk -= ClickOnHandler;
				accessibleScript.OnSelect -= SelectHandler;
			}

			if (logicElement != null)
            {
                logicElement.OnChildsChange -= hInventoryItemsChanged;
            }
            
            ClearItems();

            EvilGui.instance().destroyGui(GUIID);
			
			if (AdventureConfig.AccessibilityToggle)
			{
				MobileGesturesListener.Self.OnSwipeFromTopBorder -= hSwipeFromTopBorder;
				MobileGesturesListener.Self.OnSwipeFromTopBorderReverse -= hSwipeFromTopBorderReverse;
			}            
        }
        
		/// <summary>
		/// Accessibility OK on the handle: ignored during dialogue, otherwise shows the panel and
		/// enters inventory navigation.
		/// </summary>
		public void ClickOnHandler()
		{
			AdventureView_Default view = Adventure.current.view as AdventureView_Default;
			if (view == null) return;
			if (view.StateManager.Current is AdventureView_Default_State_Dialogue) return;
			
			Debug.LogWarning("HANDLER DOWN");
			this.Show();

			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_InventoryNavigation>();
		}

		/// <summary>
		/// Voices this gadget's label or audio when the handle is selected.
		/// </summary>
		public void SelectHandler()
		{
			AdventureAccessibility.PlayGUIAudio(this);
		}


		/// <summary>
		/// Nothing happens during dialogue or pause; otherwise the accessibility toggle picks the
		/// input path.
		/// </summary>
		public void hUpdate()
		{
			AdventureView_Default currentView = (AdventureView_Default)Adventure.current.view;
			if (currentView == null) return;
			if (currentView.StateManager.Current is AdventureView_Default_State_Dialogue) return;
			if (currentView.StateManager.Current is AdventureView_Default_State_Pause) return;

			bool accessible = (AdventureConfig.AccessibilityToggle);
			
			if (accessible == false)
			{
				UpdateStandard(currentView);
			}
			else
			{
				UpdateAccessibility(currentView);
			}
		}

		/// <summary>
		/// A mouse press while hovering the handle starts a drag. While dragging, the panel's y
		/// follows the input manager's vertical speed, and releasing the button toggles it.
		/// </summary>
		public void UpdateStandard(AdventureView_Default currentView)
		{
			if (_handerOver && Input.GetMouseButtonDown(0))
			{
				_clickedOnHandler = true;
				currentView.ChangeState<AdventureView_Default_State_InventoryNavigation>();
			}

			if (_clickedOnHandler)
			{
				// The cast to int truncates, so speeds under 1 are read as 0 and do not replace
				// the stored value.
				int d = (int)Adventure.current.ui.inputManager.Speed.y;
				if (d != 0)
				{
					_nonZeroSpeedY = d;
				}

				container.y -= (int)(Adventure.current.ui.inputManager.Speed.y);

				int yylimit = -27;
				if (IsSmall())
				{
					yylimit = -85;
				}

				// Keeps the panel between fully tucked and fully open: y = -20 becomes -27 (or -85
				// on a small screen), and y = -200 becomes -158.
				container.y = Mathf.Clamp(container.y, -158, yylimit);

				// On release the panel toggles from its dragged y, because Show and Hide ease from
				// container.y.
				if (Input.GetMouseButtonUp(0))
				{
					if (hidden)
					{
						Show();
					}
					else
					{
						Hide();
					}
					_clickedOnHandler = false;
				}

				Scroll();
			}

			if (!_hide)
			{
				Scroll();
			}
		}

		/// <summary>
		/// Key 1 or a swipe sets the flag. On the next frame the panel enters inventory navigation
		/// and toggles once, and then the flag is cleared.
		/// </summary>
		public void UpdateAccessibility(AdventureView_Default currentView)
		{
			if (AdventureAccessibility.OnKeyUp_1())
			{
				_clickedOnHandler = true;
			}

			if (_clickedOnHandler)
			{
				currentView.ChangeState<AdventureView_Default_State_InventoryNavigation>();


				if (hidden)
				{
					Show();
				}
				else
				{
					Hide();
				}

				_clickedOnHandler = false;
			}

			if (!_hide)
			{
				Scroll();
			}
		}


		/// <summary>
		/// A swipe down from the top border opens the panel only when it is hidden.
		/// </summary>
		public void hSwipeFromTopBorder()
		{
				if (hidden)
				{
					_clickedOnHandler = true;
				}
		}

		/// <summary>
		/// The reverse swipe closes the panel only when it is shown.
		/// </summary>
		public void hSwipeFromTopBorderReverse()
		{
			if (!hidden)
			{
				_clickedOnHandler = true;
			}
		}

		
		/// <summary>
		/// Hover flag read by UpdateStandard to tell whether a mouse press started on the handle.
		/// </summary>
		public void hEnterInHandler(Vector3 coords, EvilGuiComponent cmp)
        {
            _handerOver = true;
        }
        
        public void hExitFromHandler(Vector3 coords, EvilGuiComponent cmp)
        {
            _handerOver = false;
        }
        
        /// <summary>
        /// Every call goes through MOBILEScroll, which hands off to PCScroll only while items are
        /// being dragged.
        /// </summary>
        protected void Scroll()
        {
            MOBILEScroll();
        }
        

		
        /// <summary>
        /// Maps mouse x onto the overflow. Example: realwidth 1600 and a screen 1000 wide with the
        /// mouse at 500 give coeff 0.5, range 600 and a target of -300. _scrollX covers a tenth of
        /// the remaining gap on each call. When the items fit, coeff stays 0 and the target is 0.
        /// </summary>
        protected void PCScroll()
        {
            float coeff = 0f;
            float rw = Screen.width;
            
            if (realwidth > rw)
            {
                coeff = Input.mousePosition.x / rw;
            }
            
            float realrange = realwidth - rw;
            _scrollTargetX = -(coeff * realrange);
            
            _scrollX += (_scrollTargetX - _scrollX) / 10f;
            
            
            // Adds twice the aspect-ratio x offset to the eased scroll value.
            itemcontainer.x = AspectRatioScript.offsetX*2+(int)_scrollX;            
            
            
            
            // Moves the panel's background texture in step with the items.
            float fr = -itemcontainer.x/ITEMSPACE - 0.33f;
            container.renderer.material.SetTextureOffset("_Diffuse", new Vector2(fr, 0f));
        }
        
        /// <summary>
        /// Drag-to-scroll: mouse movement while the button is held pans the strip within its
        /// overflow and fades the edge arrows.
        /// </summary>
        protected void MOBILEScroll()
        {

			AdventureView_Default view = Adventure.current.view as AdventureView_Default;
			if (view == null) return;
			if (view.StateManager.Current is AdventureView_Default_State_DraggingItems)
			{
				PCScroll();
				return;
			}

				// DRAG SCROLLER
				if (Input.GetMouseButtonDown(0))
				{
					_lastMousePosition = Input.mousePosition;
				}

				// Reset on each call, so these speeds are non-zero only on frames when the button
				// is held.
				scrollSpeedX = scrollSpeedY = 0;

				if (Input.GetMouseButton(0))
				{
					_deltaMouse = Input.mousePosition - _lastMousePosition;
					_lastMousePosition = Input.mousePosition;

					// Negative when the items overflow. Screen 1000 and realwidth 1600 give -600,
					// so x is clamped to [offsetX - 600, offsetX].
					float realrange = (int)(Screen.width - realwidth);


					if (realrange < 0)
					{
						itemcontainer.x += (int)(_deltaMouse.x);
						itemcontainer.x = Mathf.Clamp(itemcontainer.x, (int)realrange + AspectRatioScript.offsetX, AspectRatioScript.offsetX);

						// Distance in px to the right end, clamped to 0..1. The right arrow shows
						// unless the strip is within a pixel of its end.
						float visibility = Mathf.Abs(realrange) - Mathf.Abs(itemcontainer.x);

						visibility = Mathf.Clamp(visibility, 0f, 1f);

						if (itemcontainer.x < -64)
						{
							// Left arrow alpha is |clamp(x, -128, 0)|/64 - 1: x = -96 gives 0.5
							// and x ≤ -128 gives 1. Between -64 and 0 the arrow is hidden.
							btLeft.setColor(new Color(1f, 1f, 1f, Mathf.Abs(Mathf.Clamp(itemcontainer.x, -128, 0) / 64f) - 1f));
						}
						else
						{
							btLeft.setColor(HiddenColor);
						}


						if (visibility > 0f)
						{
							btRight.setColor(new Color(1f, 1f, 1f, visibility));
						}
						else
						{
							btRight.setColor(HiddenColor);
						}
					}
					else
					{
						// Items fit on screen, so the strip is pinned to the aspect-ratio offset.
						itemcontainer.x = AspectRatioScript.offsetX;
					}

					scrollSpeedX = Mathf.Abs(_deltaMouse.x);
					scrollSpeedY = Mathf.Abs(_deltaMouse.y);
				}

            float fr2 = -itemcontainer.x/ITEMSPACE - 0.33f;
            container.renderer.material.SetTextureOffset("_Diffuse", new Vector2(fr2, 0f));
            
            // Keeps _scrollX in step so that PCScroll eases from where the drag left the strip.
            _scrollX = itemcontainer.x;
            
        }
        
        /// <summary>
        /// Creates the side buttons only once (when btSx is null) and hooks them to the hover
        /// flags.
        /// </summary>
        private void CreateMobileButtons()
        {
            
            if(btSx==null)
            {
                Texture2D tx2=ResourcesManager.Self.LoadGUICustomTexture("InventoryBtSx") as Texture2D;
                Texture2D tx3=ResourcesManager.Self.LoadGUICustomTexture("InventoryBtDx") as Texture2D;

                int bwidth=80;
                int offsetx=AspectRatioScript.offsetX;
                
                btSx=EvilGuiImageButton.create(GUIID+".btSX", tx2,offsetx+4,0,bwidth,0,bwidth,128, container,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
                btDx=EvilGuiImageButton.create(GUIID+".btDX", tx3,4-offsetx,0,bwidth,0,bwidth,128, container,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Right);
                
                btSx.setSkin("EmptyImageButton");
                btDx.setSkin("EmptyImageButton");
                
                // onMouseUp is also routed to the enter handler, so a release over a button sets
                // its flag too.
                btSx.registerDelegate("onMouseUp",hEnterSx);
                btSx.registerDelegate("onMouseEnter",hEnterSx);
                btSx.registerDelegate("onMouseExit",hExitSx);
                
                btDx.registerDelegate("onMouseUp",hEnterDx);
                btDx.registerDelegate("onMouseEnter",hEnterDx);
                btDx.registerDelegate("onMouseExit",hExitDx);
                
            }

        }
        
       
        private void hEnterSx(Vector3 coords,EvilGuiComponent cmp) {_overSx=true;}
        private void hExitSx(Vector3 coords,EvilGuiComponent cmp) {_overSx=false;}
        private void hEnterDx(Vector3 coords,EvilGuiComponent cmp) {_overDx=true;}
        private void hExitDx(Vector3 coords,EvilGuiComponent cmp) {_overDx=false;}
        
        
        
        
        public static bool hidden {get{return _hide;}}
        
        /// <summary>
        /// Sets the flag before the easing starts, so a second call returns early. Any running
        /// easing is cancelled, and the panel eases to -28 (-85 on small screens) over 0.25 s. When
        /// the easing ends, the view enters the inventory state.
        /// </summary>
        public void Show()
        {
            if (!_hide) return;
            
            _hide = false;

			DestroyEasing();
			
			Debug.LogWarning("SHOW");
			float lastPosition = -28f;
			
			if (GUIGadget.IsSmall())
			{
				lastPosition = -85f;
			}
			
			// The null check on container covers a GUI destroyed while the easing runs.
			_easingShow = Easing.easeFloat(container.y, lastPosition, 0.25f,EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val){
																					if (container != null)
																					{
                        container.y = (int)val; 
                    }
					}).setOnEasingComplete(delegate{
                    	GoToInventoryState(); 
					});
			
			
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/short_whoosh1"), Vector3.zero, ResourcesManager.Self.sfxVolume);
			
			
			if (AdventureConfig.AccessibilityToggle)
			{
				// This easing acts only as a 0.1 s timer that delays the accessibility
				// announcement.
				Easing.easeFloat(0,1,0.1f,EasingType.Linear).setOnEasingComplete(delegate{
					AdventureAccessibility.PlayAudioTalkByDescriptiveID("audio_Inventory");
				});
			}
			
			
        }
        
        /// <summary>
        /// Eases the panel back to -164 over 1 s with an elastic curve. When it finishes, the view
        /// returns to its main state unless items are being dragged or someone is talking.
        /// </summary>
        public void Hide()
        {
            if (_hide) return;
            
            _hide = true;
			
			DestroyEasing();
           
			_easingHide = Easing.easeFloat(container.y, -164, 1f,EasingType.OutElasticSmall).setOnEasingProgressFloat(delegate(Easing es, float val){ 
					
					if (container != null)
					{
						container.y = (int)val;
					}
			
				}).setOnEasingComplete(delegate{
			
					AdventureView_Default view = Adventure.current.view as AdventureView_Default;
					if (view == null) return;
					if (view.StateManager.Current is AdventureView_Default_State_DraggingItems) return;
					if (view.StateManager.Current is AdventureView_Default_State_Talk) return;
					
					// _hide is static and Show may have run since, so the state changes only if
					// the panel is still hidden.
					if (_hide)
					{
						BackToPrevState();
					}
				});
			
			
            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/short_whoosh2"), Vector3.zero, ResourcesManager.Self.sfxVolume);
			
			// The arrows disappear at once instead of fading with the panel.
			btLeft.setColor(HiddenColor);
			btRight.setColor(HiddenColor);
        }
        
        
        
        
        /// <summary>
        /// Cancels both easings and nulls them, so a new Show or Hide never runs against an old
        /// curve.
        /// </summary>
        protected void DestroyEasing()
        {
            if (_easingHide != null) EasingManager.removeEasing(_easingHide);
			_easingHide = null;
            if (_easingShow != null) EasingManager.removeEasing(_easingShow);
			_easingShow = null;
        }
        
        /// <summary>
        /// Leaves dialogue, item zoom and map as they are; any other state is asked to return to
        /// the main state.
        /// </summary>
        protected void BackToPrevState()
        {
            if (Adventure.current.view==null) return;
            
            AdventureView_Default adv=(AdventureView_Default)Adventure.current.view;
            AdventureView_Default_State curstate=adv.StateManager.Current as AdventureView_Default_State;
            
            if (curstate is AdventureView_Default_State_Dialogue) return;
            
            if (curstate is AdventureView_Default_State_ItemZoom) return;
            
           	if (curstate is AdventureView_Default_State_Map) return;
            
            curstate.CommonBackToMainState();
        }
        
        /// <summary>
        /// Enters inventory navigation unless a dialogue is active.
        /// </summary>
        protected void GoToInventoryState()
        {
            if (Adventure.current.view==null) return;
            
            AdventureView_Default adv=(AdventureView_Default)Adventure.current.view;
            AdventureView_Default_State curstate=adv.StateManager.Current as AdventureView_Default_State;
            
            if (curstate is AdventureView_Default_State_Dialogue) return;
            
            adv.ChangeState<AdventureView_Default_State_InventoryNavigation>();
        }
        
        /// <summary>
        /// Moves the handle to the panel's height; ShowHandler puts it back at -60, its y from
        /// Initialize.
        /// </summary>
        public void HideHandler()
        {
            if (headerHandler != null)
            {
                headerHandler.y = container.h;
            }
        }
        
        public void ShowHandler()
        {
            if (headerHandler != null)
            {
                headerHandler.y = -60;
            }
        }
    }
    
}
