/*
 * A slide bar of the options menu (the music and effects volumes): the label of its option and a
 * cursor along the bar, whose length is that of the bar's collider. A press on the bar starts a
 * drag; while it lasts, the pointer's place along the bar, 0 at the left end and 1 at the right
 * one, is the option's float value and the cursor follows it. The release keeps the value.
 */
using UnityEngine;
using PelveTec.Inputs;

public class MainMenuSlideBar : MainMenuActiveElement3D
{
	protected TextMesh _mainText;
	protected TextMesh _shadowText;
	protected Transform _cursor;

	protected bool _dragging;

	public MainMenuKeyValueLogicElement logic;


	public static MainMenuSlideBar Create(string id, MainMenuKeyValueLogicElement logicElement)
	{
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuSlideBar")) as GameObject;
		MainMenuSlideBar mmsb = newGo.AddComponent<MainMenuSlideBar>();
		mmsb.ID = id;
		mmsb.logic = logicElement;
		return mmsb;
	}

	public override void Initialize()
	{
		_mainText = gameObject.transform.FindChild("MainText").GetComponent<TextMesh>();
		_shadowText = gameObject.transform.FindChild("ShadowText").GetComponent<TextMesh>();
		_cursor = gameObject.transform.FindChild("Cursor");

		UpdateContents();
	}

	public override void UpdateContents()
	{
		_mainText.text = _shadowText.text = logic.label;

		Bounds bar = collider.bounds;
		Vector3 cursorPosition = _cursor.position;
		cursorPosition.x = bar.min.x + bar.size.x * logic.floatvalue;
		_cursor.position = cursorPosition;
	}

	public override void Update()
	{
		base.Update();

		IInputManager input = MainMenu.instance.inputManager;
		if(input.IsMouseDown() && _over)
			_dragging = true;

		if(!_dragging)
			return;

		Bounds bar = collider.bounds;
		float left = Camera.main.WorldToScreenPoint(new Vector3(bar.min.x, bar.center.y, bar.center.z)).x;
		float right = Camera.main.WorldToScreenPoint(new Vector3(bar.min.x + bar.size.x, bar.center.y, bar.center.z)).x;
		logic.floatvalue = Mathf.Clamp01((input.Position.x - left) / (right - left));
		UpdateContents();

		if(input.IsMouseUp())
		{
			_dragging = false;
			logic.list.Save();
		}
	}
}
