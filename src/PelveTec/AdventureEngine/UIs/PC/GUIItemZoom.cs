/*
 * Shows an item's zoom image centered on screen, growing it from zero to full size over 0.25
 * seconds and shrinking and fading it away later. Create replaces any existing zoom through the
 * static singleton. Initialize also starts a 5-second timer that calls FadeOut. Update runs each
 * frame through UpdaterScript and calls FadeOut early on an OK key or a left mouse press. _faded
 * lets only the first of these two triggers run FadeOut, and the end of the fade calls
 * DestroyCurrent.
 */
using UnityEngine;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.UIs.PC
{ 
	public class GUIItemZoom :
		GUIGadget,
		IGUI,
		IGUIItemZoom
	{		
		protected static GUIItemZoom _lastGUIItemZoom;
		
		protected string GUIID;		
		public string itemID;
		protected Vector2 originalSize;
		protected EvilGuiImage image;
		protected bool _destroyed;
		protected bool _faded;
		protected BlurEffect blurFx;
					
		public GUIItemZoom()
		{			
		}
		
		public static GUIItemZoom current 
		{
			get
			{
				return _lastGUIItemZoom;
			}			
		}
				
		public static GUIItemZoom Create(string item_)
		{
			DestroyCurrent();
			
			_lastGUIItemZoom = new GUIItemZoom();
			_lastGUIItemZoom.itemID = item_;
			_lastGUIItemZoom.Initialize();
			
			return _lastGUIItemZoom;
		}					
				
		public static void DestroyCurrent()
		{
			if(_lastGUIItemZoom != null)
			{
				_lastGUIItemZoom.Destroy();
				_lastGUIItemZoom = null;
			}
		}
		
		public void Initialize()
		{						
			GUIID = "ItemZoom";
						
			// During playback no image is built; the instance just marks itself destroyed.
			if(AdventurePlayBack.running)
			{
				if(!_destroyed)
				{
					Destroy();					
				}
				return;
			}
			
			Texture texture = ResourcesManager.Self.LoadGUIInventoryItemZoomTexture(itemID);
			if(texture == null)
			{
				texture = ResourcesManager.Self.LoadGUIInventoryItemTexture(itemID);
			}
							
			if(texture == null)
			{
				Debug.LogError("NO TEXTURE FOUND FOR ITEM " + itemID);
				return;
			}
			
			if(texture is RenderTexture)
			{		
				Debug.LogError("AAA");
				GameObject.Destroy(ResourcesManager.Self.GetItemGameObjectFromPrefab(itemID));					
				RenderTexture tex = ResourcesManager.Self.LoadGUIInventoryItemTexture(itemID) as RenderTexture;
				RenderTexture.active = tex;
				RenderTexture.active = null;
			}
								
			originalSize = new Vector2(texture.width, texture.height);
			
			if(IsSmall())
			{
				// On small screens the target size is halved, so a 512x256 texture grows to
				// 256x128.
				originalSize /= 2;
			}
			
			if(texture != null)
			{
				// Created at zero size; the first easing sets w and h each frame.
				image = EvilGuiImage.create(GUIID + "." + itemID, texture, (-AspectRatioScript.offsetX), 0, 0, 0, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
				image.gameObject.AddComponent<UpdaterScript>().OnUpdate += Update;
				
				Easing.easeFloat(0, 1, 0.25f, EasingType.InOutQuintic).
				setOnEasingProgressFloat(				
					delegate(Easing es, float val) {
								
						if(image != null)
						{
						// val runs from 0 to 1, so at 0.5 a 256-wide target gives a width of 128.
						image.w = (int)(val * originalSize.x);
						image.h = (int)(val * originalSize.y);
						}
				});				
				
				// Eases a value that nothing reads and serves only as a 5-second timer.
				Easing.easeFloat(0, 1, 5f, EasingType.Linear).setOnEasingComplete(
					delegate() {
						if(!_faded)
						{
							FadeOut();
						}
						_faded = true;
					}
				);				
				
			}
		}
		
		public void Update()
		{
			if(AccessibilityManager.currentKeyb.OnOk() || Input.GetMouseButtonDown(0))
			{
				if(!_faded)
				{
					FadeOut();
				}
				// Set whichever trigger fires first, so the later one does not start a second
				// fade.
				_faded = true;
			}
		}
		
		public void FadeOut()
		{
			Easing.easeFloat(1, 0, 0.25f, EasingType.OutCubic).
				setOnEasingProgressFloat(				
					delegate(Easing es, float val) {
								
						if(image != null)
						{
						image.w = (int)(val * originalSize.x);
						image.h = (int)(val * originalSize.y);							
						image.setColor(new Color(1f, 1f, 1f, val));						
						}
				}).
				setOnEasingComplete(
					delegate() {
						// An instance already destroyed by a newer Create skips this, so its late
						// fade cannot remove the newer zoom that shares the same GUIID.
						if(!_destroyed)
						{
							DestroyCurrent();
						}
					}
				);			
		}
		
		public void Destroy()
		{
			EvilGui.instance().destroyGui(GUIID);
			_destroyed = true;
		}		
	}	
}
