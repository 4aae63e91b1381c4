using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base EvilGui class. Extend at your convinience.
/// </summary>
public class EvilGuiComponent : MonoBehaviour {

	public int x; //! < x position
	public int y; //! < y position
	public int w = 100; //! <width in pixels
	public int h = 100; //! < height in pixels
	
	protected int ox;
	protected int oy;
	protected int ow;
	protected int oh;
	protected int ozorder;
	private Align ova;
	private Align oha;



	
	
	protected bool changed;
	
	public int rx;
	public int ry;
	
	
	protected Transform attachTransform;
	
	public int zorder = 1; //! < z order. 1 the lower, infinite top
	
	public Align verticalAlign = Align.Top; //! < top bottom vertical align 
	public Align horizontalAlign = Align.Left; //! < left middle right  horizontal align	
	protected EvilGuiComponent parentComponent; //! < parent EvilComponent. Component coordinates are relative to their parent component.
	public List<EvilGuiComponent> childs;	 //! < child components
	public EvilGui evilgui; 		//! < EvilGui Manager
	
	public delegate void EvilGuiEvent(Vector3 coords,EvilGuiComponent cmp);
	
	public EvilGuiSkin skin;			//! < current skin
	public EvilGuiSkin normalSkin;		//! < normal skin
	public EvilGuiSkin hoverSkin;		//! < mousehover skin
	public EvilGuiSkin clickedSkin;		//! < clicked skin
	public string guiID;				//! < EvilGui ID
	public bool hasfocus;				//! < whether the component has the focus or not
	public bool NoHoverEffect;			//! < Whether allow hover effects or not		
	protected Dictionary<string,EvilGuiEvent> delegates;  //! < Event delegates
	protected EvilGuiComponent masterComponent;			

	public Camera guiCamera; //! < Gui camera script

	public int xclip = -1;	//! < Clip rectangle x
	public int yclip = -1; 	//! < Clip rectangle y
	public int wclip = -1;	//! < Clip rectangle w
	public int hclip = -1;	//! < Clip rectangle h
	
	public int axisOffsetX;
	public int axisOffsetY;

	public bool ready;
	public bool _gatherClicks = true;
	public string tagString;
	public object tagObject;
	
	public Vector4 componentClipArea;
	public bool clip;

	// Properties

	/// <summary>
	///  Defines if the component will scan for mouse down and mouse up events.
	/// </summary>
	public bool gatherClicks{
		get{return _gatherClicks;}
		set{
			_gatherClicks = value;
			if(value){
				EvilGui.instance().addScannable(this);
			} else {
				EvilGui.instance().removeScannable(this);
			}
		}
	}
	
	/** Enumeration type that defines alignment directions */
	public enum Align{
		Top,
		Bottom,
		Left,
		Right,
		Middle
	};
	
	/** @cond INTERNAL @noParse */
	/** @cond INTERNAL @noDoxygen */ 
	/** @cond INTERNAL @noJavadoc */ 
	
	//! EvilGui object constructor 
	/*!
	  \return void 
	*/	
	private void Awake() {
		delegates = new Dictionary<string,EvilGuiEvent>();
		childs = new List<EvilGuiComponent>();
		if(!evilgui) evilgui = EvilGui.instance();
		}
		


	// Public API
	#region PUBLIC_API
	
	//! Register a delegate (component click handler)
	/*!
	  \param eventName Event name. Available events: onMouseUp, onMouseDown, onFocus, onLostFocus, onMouseEnter, onMouseExit.
	  \param handler Function handler
	  \return void
	*/	
	public void registerDelegate(string eventName, EvilGuiEvent handler){
		if(eventName == "onMouseUp" || eventName == "onMouseDown"){
			gatherClicks = true;
		}
		delegates[eventName] = handler;
		evilgui.addScannable(this);
	}

	//! De-register all delegates. Component won't fire any event..
	/*!
	  \return void
	*/	
	public void deregisterAllDelegates()
	{
		delegates = new Dictionary<string,EvilGuiEvent>();
		evilgui.removeScannable(this);
	}
	
	
	//! Dispatch an event. Note: You should not call this method directly. EvilGui manages event dispatching.
	/*!
	  \param eventName Event name. Available events: onMouseUp, onMouseDown, onFocus, onLostFocus, onMouseEnter, onMouseExit.
	  \param coords Local coordinates when the event was fired
	  \param cmp Component that has fired the event
	  \return void
	*/	
	public void dispatchEvent(string eventName, Vector3 coords, EvilGuiComponent cmp){
		if(delegates.ContainsKey(eventName)) {
			EvilGuiEvent handler = delegates[eventName];
			if(handler != null) handler (coords,cmp);
			}
		}
	#endregion	

	public void setSkin(string skinName){
		
		normalSkin = EvilGui.instance().getSkin(skinName);
		hoverSkin = EvilGui.instance().getSkin(skinName + "_hover");
		clickedSkin = EvilGui.instance().getSkin(skinName + "_clicked");
		
		setDefaultSkin();
		onSkinChange(skinName);
		refresh();
	}


	public void setDefaultSkin(){
		if(normalSkin == null) return;
		skin = normalSkin;
		onSkinChange(skin.skinName);
		refresh();
	}
	
	public void setClickedSkin(){
        if (clickedSkin != null)
        {
            skin = clickedSkin;
            onSkinChange(skin.skinName);
            refresh();
        }
	}
	
	public void setHoverSkin(){
        if (hoverSkin != null)
        {
            skin = hoverSkin;
            onSkinChange(skin.skinName);
            refresh();
        }
	}
	public virtual void onSkinChange(string skinName){
		
	}
	

	public static int ScreenWidth{
		get{
			if(AspectRatioScript.enableFixedAspectRation){
				return AspectRatioScript.realScreenWidth;
			} else {
				return Screen.width;
			}
		}
	}
	
	public static int ScreenHeight{
		get{
			if(AspectRatioScript.enableFixedAspectRation){
				return AspectRatioScript.realScreenHeight;
			} else {
				return Screen.height;
			}
		}
	}
	
	public Vector3 Map2D(int x, int y){
		return guiCamera.ScreenToWorldPoint (new Vector3((float)x, (float)y, evilgui.guiPlaneDistance));
	}
	
	public Vector3 Map3D(Vector3 pos){
		return guiCamera.WorldToScreenPoint(pos);
	}
	
	
	public void setName(string _name){
		string[] spl = _name.Split('.');
		if(spl.Length == 1){
			name = spl[0];
			guiID = "Default";
			} else {
			name = spl[1];
			guiID = spl[0];
			}
		gameObject.name = name;
		
		}
	
	public void InitGui(int _x, int _y, int _w, int _h, Align _vAlign, Align _hAlign){
		x = _x;
		y = _y;
		w = _w;
		h = _h;
		verticalAlign = _vAlign;
		horizontalAlign = _hAlign;
	}
	
	public void addChild(EvilGuiComponent cmp){
			childs.Add(cmp);
	}
	
	public void register(EvilGuiComponent _parentComponent){
		if((bool)_parentComponent){
			if(_parentComponent.attachTransform != null){
				setParent(_parentComponent.attachTransform);
			} else {
				setParent(_parentComponent.transform);
			}
		} else {
			attachToGui();
		}
		EvilGui st = EvilGui.instance();
		st.addComponent(gameObject.GetComponent<EvilGuiComponent>());
		ready = true;
		refresh();
	}
	
	public void attachToGui(){
		EvilGui st = EvilGui.instance();
		transform.parent = st.gameObject.transform;
	}
	
	public void setParent(Transform _parent){
		transform.parent = _parent;
		if(_parent != null ){ // not in the GUI root
			parentComponent = _parent.gameObject.GetComponent<EvilGuiComponent>();
			parentComponent.addChild(gameObject.GetComponent<EvilGuiComponent>()); // register child in parent component
			zorder = parentComponent.zorder + 1;
			
		} else {
			parentComponent = null;
		}
	}
	
	
	public void Update ()
	{	
		drawComponent(false);
	}
	

	public void drawComponent(bool forceRedraw){
	onInputUpdate();
	beforeUpdate();
	if(!ready) return;
	if(ox!=x || oy!=y || ow!=w || oh!=h || ozorder!=zorder || ova!=verticalAlign || oha!=horizontalAlign){
			refresh();
		}
		if(changed || forceRedraw){
			int rparentw=0;
			int rparenth=0;
			int wscreen = ScreenWidth;
			int hscreen = ScreenHeight;
			if((bool)parentComponent){
				rparentw = parentComponent.rx;
				rparenth = parentComponent.ry;
				wscreen = parentComponent.w;
				hscreen = parentComponent.h;
			}
			beforeComponentChange();
			if(verticalAlign == Align.Top){
				ry = hscreen - h  - y + rparenth;
			}
			if(verticalAlign == Align.Bottom){
				ry = y + rparenth;
			}
			if(verticalAlign == Align.Middle){
				ry = hscreen/2 - h/2  - y + rparenth;
			}
			if(horizontalAlign == Align.Right){
				rx = wscreen  - w - x  + rparentw;
			}
			
			if(horizontalAlign == Align.Left){
				rx = x + rparentw;
			}
			
			if(horizontalAlign ==  Align.Middle ){
				rx = wscreen/2 - w/2 - x + rparentw;
			}
			

			rx+=axisOffsetX;
			ry+=axisOffsetY;
			Vector3 pos = Map2D(rx,ry);
			
			transform.position = pos;
			onComponentChange();
			if(GetComponent<Renderer>() != null){
					GetComponent<Renderer>().material.renderQueue = 4000+zorder;
					updateClipArea();
					clipComponent();
				}
	  }
	ox = x;
	oy = y;
	oh = h;
	ow = w;
	ova = verticalAlign;
	oha = horizontalAlign;
	ozorder = zorder;
	
	
	changed = false;
	onUpdate();
	}

	public void set3DPosition(Vector3 _pos){
		Vector3 p = Map3D(_pos);
		x =  Mathf.FloorToInt(p.x);
		y =  Mathf.FloorToInt(p.y);
		refresh();
		
	}

	/// <summary>
	/// Sets the clip area of the component.
	/// 
	/// </summary>
	/// <param name="_xclip"> Horizontal clip start.</param>
	/// <param name="_yclip">Vertical clip start.</param>
	/// <param name="_wclip">Horizontal clip end.</param>
	/// <param name="_hclip">Vertical clip end.</param>
	public void setClipArea(int _xclip, int _yclip, int _wclip, int _hclip){
		xclip = _xclip;
		yclip = _yclip;
		wclip = _wclip;
		hclip = _hclip;
		refresh();
	}
	/// <summary>
	/// Gets the clip area of the component, mapped to the screen space in clip coordinates, range [0..1]
	/// </summary>
	/// <returns>x1y1x2y2 vector as clip coordinates (0..1)</returns>
	public Vector4 getClipAreaScreenSpace(){
		if(xclip == -1){
			return new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
		}
		float fx = (float)(xclip + rx) / (float)(ScreenWidth);
		float fy = (float)(yclip + ry) / (float)(ScreenHeight);
		float fw = (float)(wclip) / (float)(ScreenWidth);
		float fh = (float)(hclip) / (float)(ScreenHeight);
		return new Vector4(fx, fy, fx + fw, fy + fh);
	}
	
	
	
	/// <summary>
	/// Updates the final component clip area (luma space) for the shader.
	/// </summary>
	public void updateClipArea(){
		Vector4 clipArea = new Vector4(-0.01f, 0.0f, 1.0f, 1.01f);
		for(EvilGuiComponent p = parentComponent; p != null; p = p.parentComponent){
			Vector4 pClipArea = p.getClipAreaScreenSpace();
			
			clipArea = new Vector4(Mathf.Max(clipArea.x, pClipArea.x), 
			                       Mathf.Max(clipArea.y, pClipArea.y), 
			                       Mathf.Min(clipArea.z, pClipArea.z),
			                       Mathf.Min(clipArea.w, pClipArea.w));
		}
		componentClipArea = clipArea;
	}
	
	protected void clipComponent(){
		if(GetComponent<Renderer>() == null) return;
		if(GetComponent<Renderer>().material == null) return;
		GetComponent<Renderer>().material.SetFloat("_x1",componentClipArea.x);
		GetComponent<Renderer>().material.SetFloat("_y1",componentClipArea.y);
		GetComponent<Renderer>().material.SetFloat("_x2",componentClipArea.z);
		GetComponent<Renderer>().material.SetFloat("_y2",componentClipArea.w);
	}
	
	//events del componentes
	

	public virtual void onInputUpdate(){
		
	}
	
	public virtual void beforeUpdate(){
		
	}
	
	public void refresh(){
		changed = true;
		foreach(EvilGuiComponent cmp in childs){
			cmp.refresh();
		}
	}
	
	//! Un-focus callback
	public virtual void unfocus(EvilGuiComponent cmp){
		_onLostFocus();
		dispatchEvent("onLostFocus",Vector3.zero,cmp);
		hasfocus = false;
	}
	
	//! Focus callback
	public virtual void focus(EvilGuiComponent cmp){
		_onFocus();
		dispatchEvent("onFocus",Vector3.zero,cmp);
		hasfocus = true;
	}
	
	//! Is component focused ?
	public bool focused(){
		return hasfocus;
	}
	
	//! onMouseDown callback
	public virtual void onMouseDown(Vector3 coords, EvilGuiComponent cmp){
		if(!NoHoverEffect)
			setClickedSkin();
		if(skin.clickedSoundDown != null){
			skin.clickedSoundDown.GetComponent<AudioSource>().Play();
		}
		dispatchEvent("onMouseDown",coords, cmp);
	}
	
	//! onMouseUp callback
	public virtual void onMouseUp(Vector3 coords, EvilGuiComponent cmp){
		if(skin.clickedSoundUp!=null)
			skin.clickedSoundUp.GetComponent<AudioSource>().Play();
		dispatchEvent("onMouseUp",coords, cmp);
	}
	
	//! onMouseEnter callback
	public virtual void onMouseEnter(Vector3 coords, EvilGuiComponent cmp){
		if(!NoHoverEffect)
			setHoverSkin();
		if(skin.hoverSound!=null)
			skin.hoverSound.GetComponent<AudioSource>().Play();
		dispatchEvent("onMouseEnter",coords, cmp);
	}
	
	//! onMouseExit callback
	public virtual void onMouseExit(Vector3 coords, EvilGuiComponent cmp){
		if(!NoHoverEffect)
			setDefaultSkin();
		dispatchEvent("onMouseExit",coords, cmp);
	}
	
	protected virtual void _onFocus(){
		
	}
	
	protected virtual void _onLostFocus(){
	
	}
	

	// Callbacks que se pueden utilizar para cambiar colores...
	
	public virtual void onComponentChange(){
		
	}
	
	public virtual void beforeComponentChange(){
	
	}
	
	public virtual void onUpdate(){
		
	}
	
	//Event callbacks

	/// <summary>
	/// Determines whether the coords specified are inside this component.
	/// </summary>
	/// <returns><c>true</c> if coords are inside; otherwise, <c>false</c>.</returns>
	/// <param name="coords">Coords.</param>
	public bool inside(Vector3 coords) {
		if(masterComponent != null) return masterComponent.inside(coords);
		if(skin == null) return new Rect(rx, ry, w, h).Contains(coords);
		return new Rect(rx + skin.rectXoffset, ry + skin.rectYOffset, w - skin.rectXoffset * 2, h - skin.rectYOffset * 2).Contains(coords);
	}
	
	/** @endcond */
	/** @endcond */
	/** @endcond */
	
	}
