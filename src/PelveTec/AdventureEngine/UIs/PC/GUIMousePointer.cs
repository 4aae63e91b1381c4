/*
 * Draws a software mouse pointer as a single shared instance. Create replaces any existing one,
 * and Self creates one lazily. Initialize builds three stacked 128-pixel pointer images and a
 * 70-pixel multi-action badge, and hides the system cursor. It attaches an updater that calls
 * hUpdate each frame to follow the input manager's position. Over and Out fade the highlight
 * image, Lock and UnLock swap to the wait image, and Show and Hide switch the renderers.
 * SetActionIcon and SetMultipleActionIcon show either one action icon attached to the pointer or
 * the multi-action badge, not both.
 */
using UnityEngine;
using static PelveTec.AdventureEngine.Adventure;
using PelveTec.Inputs;

namespace PelveTec.AdventureEngine.UIs.PC{
	public class GUIMousePointer : GUIGadget {
		
		/// <summary>
		/// Shared instance used by Self, Create and DestroyCurrent.
		/// </summary>
		protected static GUIMousePointer _current;
		
		/// <summary>
		/// Fetched from the service registry on the first hUpdate, not in Initialize.
		/// </summary>
		private IInputManager inputManager;

		public event GenericDelegateVOID OnOut;
		
		/// <summary>
		/// Width and height of the three pointer images; hUpdate subtracts half of it to centre
		/// them on the input position.
		/// </summary>
		protected int _size = 128;
		
		protected string GUIID;
		protected EvilGuiImage _image;
		protected EvilGuiImage _imageOver;
		protected EvilGuiImage _imageThink;
		protected EvilGuiImage _imageMulty;
		
		protected bool _locked=false;
		protected bool _multiActionsToggle=false;
		
		/// <summary>
		/// Current alpha of the highlight image; Over and Out tween it between 0 and 1, and UnLock
		/// reapplies it.
		/// </summary>
		protected Color _overColor = new Color(1,1,1,0);
		protected Color _multiActionsColor = new Color(1,1,1,0);
		protected Color _hideColor = new Color(1,1,1,0);
		
		/// <summary>
		/// Set by Over and cleared by Out, so repeated calls do not restart the fade.
		/// </summary>
		protected bool _rollover = false;

		/// <summary>
		/// When false, hUpdate stops moving the images and the action icon setters do nothing.
		/// </summary>
		protected bool _visible = true;
		
		protected EvilGuiImageButton _actionIcon;
		
		/// <summary>
		/// Destroys any previous pointer first, so only one set of pointer images exists at a time.
		/// </summary>
		public static GUIMousePointer Create(){
			if (_current!=null){
				DestroyCurrent();
			}
			_current = new GUIMousePointer();
			_current.Initialize();
			return _current;
		}
		
		public static void DestroyCurrent(){
			if (_current!=null){
				_current.Destroy();					
			}
			
			_current = null;
		}
		
		/// <summary>
		/// Creates the pointer on first access, so callers never receive null.
		/// </summary>
		public static GUIMousePointer Self{
			get{
				if (_current==null){
					Create();
				}
				return _current;
			}
		}
		
		public int size{
			get{
				return _image.w;
			}
		}

		public void WakeUp()
		{
		}
		
		public void Initialize(){
			GUIID = "MousePointer";
			Texture2D tmptext = ResourcesManager.Self.LoadGUITexture("Pointers/_tmpDefault") as Texture2D;
			// zorders: badge 9999, base pointer 10000, highlight and wait images 10001, so the
			// badge sits below and the overlays above.
			_image = EvilGuiImage.create(GUIID+".MousePointer",tmptext ,0,0,_size,_size);
			UpdaterScript script = _image.gameObject.AddComponent<UpdaterScript>();
			// Drives the per-frame follow through hUpdate.
			script.OnUpdate+=hUpdate;
			_image.zorder = 10000;
			_imageOver = EvilGuiImage.create(GUIID+".MousePointerOver",ResourcesManager.Self.LoadGUITexture("Pointers/_tmpDefaultOver") ,0,0,_size,_size);
			_imageOver.zorder = 10001;
			// The highlight and wait images start fully transparent.
			_imageOver.setColor(_overColor);

			_imageThink = EvilGuiImage.create(GUIID+".MousePointerThink", ResourcesManager.Self.LoadGUITexture("Pointers/_tmpWait") ,0,0, _size, _size);
			_imageThink.zorder = 10001;
			_imageThink.setColor(_overColor);

			_imageMulty = EvilGuiImage.create(GUIID+".MousePointerMulti",ResourcesManager.Self.LoadGUITexture("Pointers/multiActions") ,0,0,70,70);
			_imageMulty.zorder = 9999;
			_imageMulty.setColor(_multiActionsColor);
			
			Screen.showCursor = false;
		}
		
		public void Destroy(){
			EvilGui.instance().destroyGui(GUIID);
		}
		
		/// <summary>
		/// Converts the input position to GUI coordinates, with y measured from the top.
		/// </summary>
		public void hUpdate(){
			if (inputManager == null) inputManager = ApplicationManager.current.Services.Get<IInputManager>() as IInputManager;
			Adventure.current.ui.inputManager.UpdatePosition();
			Vector2 pos = inputManager.Position;
			Vector2 self = new Vector2(_image.x,_image.y);
			// Example: on a 720-pixel-high screen, input (400, 100) gives (400 - 64, 720 - 100 -
			// 64) = (336, 556).
			Vector2 mypos = new Vector2((int)pos.x - _size / 2, UnityEngine.Screen.height - (int)pos.y - _size / 2);
			if(_visible)
			{
				Vector2 nonClampedPos = mypos ;
				// The clamped position is not used to place the pointer; only the difference from
				// the unclamped one shifts the action icon.
				mypos.x = Mathf.Clamp(mypos.x, - 128, UnityEngine.Screen.width - 180);
				mypos.y = Mathf.Clamp(mypos.y, - 128 , UnityEngine.Screen.height - 180);
				
				int toHUD = 0;
				if(AdventureViewUtils.Self.IsMouseOnHUD())
				{
					// Over the HUD, the action icon and the multi badge are pushed 4000 pixels
					// away while the pointer itself stays put.
					toHUD = 4000;
				}
				
				if(_actionIcon != null)
				{
					_actionIcon.x  = -80 + toHUD;
					_actionIcon.y  = 80 + toHUD;
					
					// Example on a 1280-pixel screen: x 1200 clamps to 1100, so the icon x becomes
					// -80 + 100 = 20. The y difference is subtracted.
					_actionIcon.x += (int)(nonClampedPos.x - mypos.x);
					_actionIcon.y -= (int)(nonClampedPos.y - mypos.y);
				}
				
				self = nonClampedPos;
				
				_image.x = _imageOver.x = _imageThink.x = (int)self.x;
				_image.y = _imageOver.y = _imageThink.y = (int)self.y;
				
				_imageMulty.x = (int)self.x + 64 + toHUD;
				_imageMulty.y = (int)self.y + 75 + toHUD;
				
				_image.drawComponent(true);
				_imageOver.drawComponent(true);
				_imageThink.drawComponent(true);
			}
		}
		
		/// <summary>
		/// Switches to the wait look: base and highlight are hidden and the wait image is shown
		/// fully opaque. Over and Out do nothing while locked.
		/// </summary>
		public void Lock(){
			_locked=true;
			_image.setColor(_hideColor);
			_imageOver.setColor(_hideColor);
			_imageThink.setColor(Color.white);	
		}
		
		/// <summary>
		/// Restores the highlight to its current tweened alpha rather than to a fixed value.
		/// </summary>
		public void UnLock(){
			_locked=false;
			_image.setColor(Color.white);
			_imageOver.setColor(_overColor);
			_imageThink.setColor(_hideColor);				
		}
		
		public void Show(){
			_visible = true;
			_image.renderer.enabled = true;
			_imageOver.renderer.enabled = true;
			_imageThink.renderer.enabled = true;
			_imageMulty.renderer.enabled = true;
			if(_actionIcon != null)
				_actionIcon.imageScript.renderer.enabled = true;
		}
		
		public void Hide()
		{
			_visible = false;
			_image.renderer.enabled = false;
			_imageOver.renderer.enabled = false;
			_imageThink.renderer.enabled = false;
			_imageMulty.renderer.enabled = false;
			if(_actionIcon != null)
				_actionIcon.imageScript.renderer.enabled = false;
		}
		
		/// <summary>
		/// Shows the pointer only when the platform is not mobile.
		/// </summary>
		public void ShowOnlyPC(){
			if(!PlatformManager.FxFactory.IsMobile) Show();
		}
		
		/// <summary>
		/// Fades the highlight in over 0.15 s from its current alpha and turns on the flash effect.
		/// It is skipped if already rolled over or locked.
		/// </summary>
		public void Over(){
			if(_rollover) return;
			
			if(_locked) return;

			
			Easing.easeFloat(this._overColor.a, 1, 0.15f, EasingType.InOutQuintic)
				.setOnEasingProgressFloat( (Easing es,float val) =>
				{
					this._overColor = new Color(1,1,1,val);
					if(this._imageOver != null)
						this._imageOver.setColor(this._overColor);
				});
			GameObjectUtils.FlashFxOn(_imageOver.gameObject);
			_rollover = true;
		}
		/// <summary>
		/// While an action is selected, nothing happens. Otherwise OnOut fires and the action icon
		/// and selected-element text are cleared even if no rollover was active; only the fade-out
		/// needs one.
		/// </summary>
		public void Out(){
			if(AdventureViewSelectionManager.Self.selectedLogicAction!=null) return;
			if(OnOut != null)
				OnOut();
			SetActionIcon(null);
			Adventure.current.ui.GetGUISelectedElement().SetText(string.Empty);

			if(!_rollover) return;

			if(_locked) return;

			
			Easing.easeFloat(this._overColor.a, 0, 0.15f, EasingType.InOutQuintic)
				.setOnEasingProgressFloat( (Easing es,float val) =>
				{
					this._overColor = new Color(1,1,1,val);
					if(this._imageOver != null)
						this._imageOver.setColor(this._overColor);
				});
			SetMultipleActionIcon(false);
			_rollover = false;
		}
		
		
		/// <summary>
		/// Fades out and destroys any current icon, then may create a new one for actionID. The old
		/// icon is captured in a local so that the destroy after 0.15 s hits it and not its
		/// replacement.
		/// </summary>
		public void SetActionIcon(string actionID)
		{
			if(!_visible ) return;
			
			if(this._actionIcon != null)
			{
				EvilGuiImageButton lastActionIcon = this._actionIcon;
				Easing es = Easing.easeFloat(1, 0, 0.15f, EasingType.Linear)
					.setOnEasingProgressFloat( (Easing es2,float val) =>
					{
						if(lastActionIcon != null)
							lastActionIcon.setColorBase(new Color(1,1,1,val));
					})
					.setOnEasingComplete(()=>{
					if(lastActionIcon != null)
						UnityEngine.Object.Destroy(lastActionIcon.gameObject);
				});
			}
			// No new icon is created while an adventure is running and the controlled character
			// has commands other than MoveTo, unless the character is in a mini game.
			if(
				Adventure.current != null &&
				Adventure.current.logic != null && 
				!AdventureLogicUtils.Self.IsCurrentControlledCharacterInMiniGame() &&
				!AdventureLogicUtils.Self.currentCharacterElement.commandManager.HasOnlyCommandsOfType<AdventureCommand_MoveToLogic>()
			 )
			{
				return;
			}
			// A null actionID only removes the current icon, and returns before the
			// SetMultipleActionIcon call below, so the two methods do not call each other
			// endlessly.
			if(actionID==null) return;
			
			string textureName = GUIActionButton.GetTextureNameOfAction(actionID);
			Texture2D tmpTexture = ResourcesManager.Self.LoadGUIActionTexture(textureName+"On") as Texture2D;
			
			// The icon is a 64-pixel child of the base pointer image, so it moves with the
			// pointer.
			this._actionIcon = EvilGuiImageButton.create("MousePointerActionGUI.mousePointerActionIcon_"+actionID, tmpTexture  , -80, 80 , 64 , 64 , 64 , 64 , this._image , EvilGuiComponent.Align.Middle , EvilGuiComponent.Align.Middle);

			this._actionIcon.setSkin("EmptyImageButton");

			Easing.easeFloat(0, 1, 0.15f, EasingType.Linear)
				.setOnEasingProgressFloat( (Easing es1,float val) =>
			{
				if(this._actionIcon!=null) 
					this._actionIcon.setColorBase(new Color(1,1,1,val));
			})
			.setOnEasingComplete( ()=> {
				
				
			});
			SetMultipleActionIcon(false);
			
		}

		/// <summary>
		/// The request is forced off while an adventure is running and the character has commands
		/// other than MoveTo. The value is stored even when the pointer is hidden, but no fade runs
		/// then.
		/// </summary>
		public void SetMultipleActionIcon( bool toggle ){
			
			if(
				Adventure.current != null &&
				Adventure.current.logic != null && 
				!AdventureLogicUtils.Self.currentCharacterElement.commandManager.HasOnlyCommandsOfType<AdventureCommand_MoveToLogic>()
			){
				toggle = false;

			}
			
			_multiActionsToggle=toggle;
			if(!_visible) return;
			// Showing the badge first removes any action icon, then fades the badge in over 0.1 s.
			if( toggle ){
				SetActionIcon(null);
				Easing es = Easing.easeFloat(this._multiActionsColor.a, 1, 0.1f, EasingType.InOutQuintic)
					.setOnEasingProgressFloat( (Easing es1,float val) =>
				{
					this._multiActionsColor = new Color(1,1,1,val);
					if(_imageMulty!=null) this._imageMulty.setColor(this._multiActionsColor);
				});
			}
			else{
				Easing es = Easing.easeFloat(this._multiActionsColor.a, 0, 0.1f, EasingType.InOutQuintic)
					.setOnEasingProgressFloat( (Easing es1,float val) =>
				{
					this._multiActionsColor = new Color(1,1,1,val);
					if(_imageMulty!=null) this._imageMulty.setColor(this._multiActionsColor);
				});
			}
		}
		
		
		
	}
}
