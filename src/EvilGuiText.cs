/*
 * EvilGui text box: a one-line text input. An EvilGuiLabel shows the text and a cursor label
 * follows its end. While the component has the focus it takes the typed characters
 * (Input.inputString; backspace deletes the last one) and raises the delegates registered for
 * onPressEnter, onUpArrow and onDownArrow. Setting text shows it at once; setText also redraws.
 */
using UnityEngine;

/// <summary>
/// EvilGui text input component.
/// </summary>
public class EvilGuiText : EvilGuiComponent {
	public EvilGuiLabel labelScript;	//! < label showing the text
	public EvilGuiLabel cursorScript;	//! < cursor after the text

	protected string _text = string.Empty;

	/// <summary>
	/// The text typed in the component.
	/// </summary>
	public string text{
		get{return _text;}
		set{
			_text = value == null ? string.Empty : value;
			if(labelScript != null) labelScript.setText(_text);
		}
	}

	/// <summary>
	/// Creates a text input component.
	/// </summary>
	/// <returns>The text input component.</returns>
	/// <param name="name">Name.</param>
	/// <param name="text">Starting text.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="parentComponent">Parent component.</param>
	/// <param name="verticalAlign">Vertical align.</param>
	/// <param name="horizontalAlign">Horizontal align.</param>
	public static EvilGuiText create(string name, string text, int x, int y, int w, int h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign){
		GameObject go = new GameObject();
		EvilGui evilgui = EvilGui.instance();
		EvilGuiText cmp = go.AddComponent("EvilGuiText") as EvilGuiText;
		cmp.setName(name);
		cmp.attachTransform = cmp.transform;
		cmp.register(parentComponent);

		cmp.labelScript = EvilGuiLabel.create(name + "_label", string.Empty, 0, 0, cmp, Align.Middle, Align.Left);
		cmp.cursorScript = EvilGuiLabel.create(name + "_cursor", "_", 0, 0, cmp, Align.Middle, Align.Left);
		cmp.text = text;

		cmp.InitGui(x, y, w, h, verticalAlign, horizontalAlign);
		cmp.evilgui = evilgui;
		cmp.setSkin("Text");
		cmp.gatherClicks = true;
		return cmp;
	}

	/// <summary>
	/// Applies the current skin to the label and the cursor.
	/// </summary>
	/// <param name="skinName">Skin name (unused: the current skin is applied).</param>
	public override void onSkinChange(string skinName){
		if(skin == null) return;
		labelScript.x = skin.textHorizontalPadding;
		labelScript.y = skin.textVerticalPadding;
		labelScript.setSkin(skin.skinName);
		cursorScript.setSkin(skin.skinName);
		labelScript.setText(_text);
		refresh();
	}

	/// <summary>
	/// Applies the current skin again, as after a change of the text.
	/// </summary>
	public void onSkinChange(){
		onSkinChange(null);
	}

	/// <summary>
	/// Sets the text and redraws it.
	/// </summary>
	/// <param name="_newText">The new text.</param>
	public void setText(string _newText){
		text = _newText;
		refresh();
	}

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>The text.</returns>
	public string getText(){
		return _text;
	}

	/// <summary>
	/// Gives this component the focus and takes it from every other.
	/// </summary>
	public void setFocus(){
		if(evilgui != null && evilgui.components != null){
			foreach(EvilGuiComponent c in evilgui.components.Values){
				if(c != null && c != this && c.focused()){
					c.unfocus(c);
				}
			}
		}
		if(!hasfocus){
			focus(this);
		}
	}

	/// <summary>
	/// Takes the typed characters and the Enter, up and down keys while focused.
	/// </summary>
	public override void onInputUpdate(){
		if(!hasfocus) return;
		bool enter = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
		string typed = Input.inputString;
		if(!string.IsNullOrEmpty(typed)){
			string newText = _text;
			foreach(char c in typed){
				if(c == '\b'){
					if(newText.Length > 0) newText = newText.Substring(0, newText.Length - 1);
				} else if(c == '\n' || c == '\r'){
					enter = true;
				} else if(!char.IsControl(c)){
					newText += c;
				}
			}
			if(newText != _text){
				setText(newText);
			}
		}
		if(enter){
			dispatchEvent("onPressEnter", Vector3.zero, this);
		}
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			dispatchEvent("onUpArrow", Vector3.zero, this);
		}
		if(Input.GetKeyDown(KeyCode.DownArrow)){
			dispatchEvent("onDownArrow", Vector3.zero, this);
		}
	}

	/// <summary>
	/// Keeps the cursor at the end of the text, shown while the component has the focus.
	/// </summary>
	public override void onUpdate(){
		if(labelScript == null || cursorScript == null) return;
		int cursorX = labelScript.x + (_text.Length > 0 ? labelScript.w : 0);
		if(cursorScript.x != cursorX || cursorScript.y != labelScript.y){
			cursorScript.x = cursorX;
			cursorScript.y = labelScript.y;
		}
		Renderer cursorRenderer = cursorScript.GetComponent<Renderer>();
		if(cursorRenderer != null && cursorRenderer.enabled != hasfocus){
			cursorRenderer.enabled = hasfocus;
		}
	}

}
