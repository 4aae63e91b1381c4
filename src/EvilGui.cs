/*
 * Keeps the registry of GUI components, skins and fonts, and turns mouse input into hover, press,
 * release and focus events. Components are stored three ways: by guiID, ".", name for lookup;
 * grouped by guiID in root for bulk destruction; and in scannable for hit testing. Update only
 * latches mouse button edges. FixedUpdate hit-tests the scannable set, sends enter and exit when
 * the topmost component changes, delivers the latched press and release, then clears the latches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class EvilGui : MonoBehaviour {
	
	public bool _________GuiSkins_________;

	public Dictionary<string, EvilGuiComponent> components;
	public Dictionary<string, EvilGuiComponent> scannable;
	public Dictionary<string, List<EvilGuiComponent> > root;
	public Skins[] guiSkins;
	
	protected Dictionary<string, EvilGuiSkin> _skins;
	public List<EvilGuiFont> fonts;
	
	public bool _________Miscellaneous_________;

	public int guiLayerID;
	public Camera guiCamera;
	public EvilGuiComponent hoverComponent;
	protected bool mouse0Down;
	protected bool mouse0Up;

	private static EvilGui class_instance;
	private static EvilGuiComponent _over;
	public float guiPlaneDistance = 5.0f;

	public static EvilGuiComponent over
	{ get { return _over; } }

	public static bool isOver
	{ get {return _over != null;} }

	/// <summary>
	/// Finds an EvilGui in the scene on first use and caches it.
	/// </summary>
	public  static EvilGui instance() {
		if (class_instance == null)
		{
			class_instance = (EvilGui)FindObjectOfType(typeof(EvilGui));
		}
		return class_instance;
	}

	/// <summary>
	/// Builds the skin table lazily on the first lookup; a missing name logs a debug line and
	/// returns null.
	/// </summary>
	public EvilGuiSkin getSkin(string name) {
		if(name == null)
			return null;
		if(_skins == null) {
			prepareSkins();
		}
		if(_skins.ContainsKey(name)) {
			return _skins[name];
		}
		Console.debug ("Skin not found: " + name);
		return null;
	}
	
	public EvilGuiFont getFont(string name) {
		foreach(EvilGuiFont f in fonts) {
			if(f.fontName == name) {
				return f;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Uses a different separator from the components key, which uses ".".
	/// </summary>
	private string scanKey(EvilGuiComponent _cmp) {
		return _cmp.guiID + "\n" + _cmp.name;
	}
	
	public void addScannable(EvilGuiComponent _cmp) {
		if(scannable == null) {
			scannable = new Dictionary<string, EvilGuiComponent>();
		}
		scannable[scanKey(_cmp)] = _cmp;
	}
	
	public void removeScannable(EvilGuiComponent _cmp) {
		if(scannable == null)
			return;
		if(scannable.ContainsKey(scanKey(_cmp))) {
			scannable.Remove(scanKey(_cmp));
		}
	}
	
	/// <summary>
	/// Sets the layer and camera and adds the component to its guiID group. It is then stored under
	/// guiID.name, replacing any component already registered with that key.
	/// </summary>
	public void addComponent(EvilGuiComponent comp) {
		if(components == null) {
			components = new Dictionary<string, EvilGuiComponent>();
		}
		guiLayerID = LayerMask.NameToLayer("EvilGui");
		comp.gameObject.layer = guiLayerID;
		comp.guiCamera = guiCamera;
		attach(comp);
		components[comp.guiID + "." + comp.name] = comp;
	}
	
	public void attach(EvilGuiComponent comp) {
		if(root == null) {
			root = new Dictionary<string, List<EvilGuiComponent>>();
		}
		List<EvilGuiComponent> lst;
		if(!root.ContainsKey(comp.guiID)) {
			lst = new List<EvilGuiComponent>();
			root[comp.guiID] = lst;
		} else {
			lst = root[comp.guiID];
		}
		lst.Add(comp);
	}
	
	/// <summary>
	/// Empties the whole group, removing each component from components and scannable and
	/// destroying its GameObject, then drops the group. Any exception is caught and reported only
	/// as a generic log line.
	/// </summary>
	public void destroyGui(string guiID) {
		if(guiID == null)
			return;
		try {
			if(root.ContainsKey(guiID)) {
				List<EvilGuiComponent> lst = root[guiID];
				while (lst.Count!=0) {
						EvilGuiComponent _cmp = lst[0];
						if(_cmp != null) {
							lst.RemoveAt(0);
							if(_cmp.name != null) {
								components.Remove(_cmp.guiID + "." + _cmp.name);
								if(scannable!=null && scannable.ContainsKey(scanKey(_cmp)))
									scannable.Remove(scanKey(_cmp));
							}
							if(_cmp.gameObject != null) {
								GameObject.Destroy(_cmp.gameObject);
							}
						} else {
							lst.RemoveAt(0);
						}
				}
				root.Remove(guiID);
			}
		} catch(Exception) {
			Debug.Log ("EVILGUI Error");
		}
	}
	
	/// <summary>
	/// If several components in the group share the name, the last one found is freed.
	/// </summary>
	public void destroyGuiComponent(string guiID, string name) {
		EvilGuiComponent _cmp = null;
		if(root.ContainsKey (guiID)) {
			List<EvilGuiComponent> lst = root[guiID];
			foreach(EvilGuiComponent c in lst) {
				if(c != null && c.name == name) {
					_cmp = c;
				}
			}
			if(_cmp != null) {
				freeComponent(_cmp, lst);
			}
		}
	}
	
	/// <summary>
	/// Frees children depth first, removing each one from the given list and from both
	/// dictionaries.
	/// </summary>
	protected void freeComponent(EvilGuiComponent _cmp, List<EvilGuiComponent> cmplist) {
		foreach (EvilGuiComponent c in _cmp.childs) {
			freeComponent(c, cmplist);
		}
		cmplist.Remove(_cmp);
		if(_cmp != null) {
			GameObject.Destroy(_cmp.gameObject);
			components.Remove(_cmp.guiID + "." + _cmp.name);
			if(scannable!=null && scannable.ContainsKey(scanKey(_cmp)))
				scannable.Remove(scanKey(_cmp));
		}
	}

	/// <summary>
	/// Also returns null when the component exists but is not of type T.
	/// </summary>
	public T getComponent<T>(string name) where T: EvilGuiComponent {
		return getComponent(name) as T;
	}
	
	/// <summary>
	/// A missing key throws inside the indexer; the catch turns this into a debug line and null.
	/// </summary>
	public EvilGuiComponent getComponent(string name) {
		try {
			return components[name];
		} catch {
			Console.debug("EvilGuiComponent(EvilGui.getComponent) " + name + " not found");
			return null;
		}
	}

	/// <summary>
	/// A later skin with the same skinName replaces an earlier one.
	/// </summary>
	public void prepareSkins() {
		_skins = new Dictionary<string, EvilGuiSkin> ();
		foreach (Skins skins in guiSkins) {
			foreach(EvilGuiSkin skin in skins.skins) {
				_skins[skin.skinName] = skin;
			}
		}
	}

	void Awake() {
		// Clearing depth only keeps the colour already drawn, so the GUI camera renders over the
		// image of the cameras drawn before it.
		guiCamera.clearFlags = CameraClearFlags.Depth;
		guiLayerID = LayerMask.NameToLayer("EvilGui");
		// NameToLayer returns -1 when no layer has that name.
		if(guiLayerID < 0) {
			Console.error("Error! EvilGui needs a layer named EvilGui to work proerly!");
		}
	}

	/// <summary>
	/// GetMouseButtonDown and GetMouseButtonUp are true for a single frame, while FixedUpdate may
	/// run zero or several times per frame. Latching the edges here lets the next FixedUpdate
	/// handle each edge once.
	/// </summary>
	void Update() {
		if(Input.GetMouseButtonDown(0))  {
			mouse0Down = true;
		}
		if(Input.GetMouseButtonUp(0)) {
			mouse0Up = true;
		}
	}

	void FixedUpdate() {
		Vector3 mouseCoords = Input.mousePosition;
		_over = null;
		EvilGuiComponent current = clickScan(mouseCoords);
		_over = current;
		
		// The exit event goes to the old component before the enter event goes to the new one.
		if(hoverComponent != current) {
			if(hoverComponent != null)
				hoverComponent.onMouseExit(mouseCoords, hoverComponent);
			if(current != null)
				current.onMouseEnter(mouseCoords, current);
			hoverComponent = current;
		}
		
		if(mouse0Down) {
			if(hoverComponent && hoverComponent.gatherClicks) {
				hoverComponent.onMouseDown(mouseCoords, hoverComponent);
				// Focus moves only when the pressed component was not already focused. Every other
				// focused component in components is then unfocused.
				if(!hoverComponent.focused()) {
					hoverComponent.focus(hoverComponent);
					foreach(KeyValuePair<string,EvilGuiComponent> item in components) {
						if(hoverComponent == null || item.Value == null)
							continue;
						if(item.Value != hoverComponent && item.Value.focused()) {
							item.Value.unfocus(item.Value);
						}
					}
				}
			}
		}
		
		if(mouse0Up) {
			if(hoverComponent && hoverComponent.gatherClicks)
				hoverComponent.onMouseUp(mouseCoords, hoverComponent);
		}
		
		// The latches are cleared even when no component was under the mouse.
		mouse0Down = false;
		mouse0Up = false;
	}

	/// <summary>
	/// Returns the ready component under the mouse with the highest zorder. Because z starts at
	/// -1000 and the test is strict, zorder must exceed -1000, and on equal zorder the first one
	/// enumerated wins.
	/// </summary>
	private EvilGuiComponent clickScan(Vector3 _mouseCoords) {
		if(components == null || scannable == null) {
			return null;
		}
		
		EvilGuiComponent target = null;
		int z = -1000;
		foreach (KeyValuePair<string,EvilGuiComponent> item in scannable) {
			if(item.Value.ready
			   && item.Value.inside(_mouseCoords)
			   && item.Value.zorder > z ) {
				z = item.Value.zorder;
				target = item.Value;
			}
		}
		return target;
	}
}
