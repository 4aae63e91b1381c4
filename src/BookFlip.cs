/*
 * Drives a two-page book built from page meshes. The constructor creates a fixed left and right
 * page, each a GameObject with a PageFlipFixedScript, and starts the state machine in
 * BookState_Default. For a turn, CreateDynamicPage makes a PageFlipDynamicScript that copies the
 * fixed page's current shape, and CreateStuckedGhost can split a stuck page off into a ghost.
 * UpdateMouse measures the drag speed that IsRightPartClicked and IsLeftPartClicked read, and
 * SetCurrentPage repaints both fixed pages. The static scale, position and texture path are read
 * by the page scripts.
 */
using System.Collections.Generic;
using UnityEngine;

using PelveTec.States;
using PelveTec.AdventureEngine;

public class BookFlip : Stateable
{
	/// <summary>
	/// Static, so Create sets it before the constructor runs; dynamic pages read it again in their
	/// Initialize.
	/// </summary>
	public static Vector3 scale = Vector3.one;

	public static Vector3 position = Vector3.zero;

	/// <summary>
	/// Read live through hardCodedPath each time a page picks a texture, so a new value affects
	/// every texture loaded afterwards.
	/// </summary>
	public static string texturePath = "MiniGame/AMCARC02-SFI01/Textures/Bookpages/";

	public int CurrentPage = 1;

	public int MaxPage = 16;
	
	public Vector3 StuckHandler = Vector3.zero;

	public object Parent;

	/// <summary>
	/// Page numbers marked stuck; CreateDynamicPage checks pageIndex for a right turn and pageIndex
	/// - 1 for a left turn.
	/// </summary>
	public List<int> StuckedIndexList = new List<int>();

	/// <summary>
	/// Keys made of a page number plus side letter, such as 3a or 3b, whose face is drawn with
	/// textureEmpty instead.
	/// </summary>
	public List<string> EmptyIndexList = new List<string>();

	public int MinPage;

	/// <summary>
	/// Makes both directional checks return false, though IsRightPartClicked still fires OnMaxPage
	/// first.
	/// </summary>
	public bool Locked;

	public GameObject FixedRightPage;

	public PageFlipFixedScript FixedRightPageScript;

	public GameObject FixedLeftPage;

	public PageFlipFixedScript FixedLeftPageScript;

	public GameObject DynamicPage;

	public PageFlipDynamicScript DynamicPageScript;

	public GameObject StuckedGhost;

	public PageFlipGhostScript StuckedGhostScript;

	public string detailsPrefabsPath = string.Empty;

	protected Vector3 _oldMousePos;

	protected float _mouseSpeed;

	protected bool _clicked;

	/// <summary>
	/// Details prefab instances per side: slot 0 for the right page, slot 1 for the left.
	/// </summary>
	private GameObject[] details;

	private List<IAdventureElementView> detailVEs;

	public event BookEvent OnMaxPage;
	public delegate void BookEvent();

	public event Adventure.GenericDelegateSTRING OnClickOnDetail;

	public BookFlip()
	{
		// Must exist before the SetFixedPage calls below, which index it through
		// AddDetailsPrefabs.
		details = new GameObject[2];

		FixedRightPage = new GameObject();
		FixedRightPage.name = "_RightPage";
		FixedRightPageScript = FixedRightPage.AddComponent(typeof(PageFlipFixedScript)) as PageFlipFixedScript;
		FixedRightPageScript.Side = 1;

		FixedLeftPage = new GameObject();
		FixedLeftPage.name = "_LeftPage";
		FixedLeftPageScript = FixedLeftPage.AddComponent(typeof(PageFlipFixedScript)) as PageFlipFixedScript;
		FixedLeftPageScript.Side = -1;

		// Right page starts on face 1a, left on 0b; their Start has not run, so only the texture
		// name is stored now and loaded when the geometry is built.
		SetFixedPage(1, 1);
		SetFixedPage(-1, 0);

		Initialize();

		// Only non-default values are applied; PageFlipFixedScript.Initialize sets the position
		// again when position.z is 0.
		if (scale != Vector3.one)
		{
			FixedLeftPage.transform.localScale = scale;
			FixedRightPage.transform.localScale = scale;
		}

		if (position != Vector3.zero)
		{
			FixedLeftPage.transform.localPosition = position;
			FixedRightPage.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Writes the statics first because the constructor and the page scripts read them.
	/// </summary>
	public static BookFlip Create(Vector3 position_, Vector3 scale_, string texturePath_)
	{
		scale = scale_;
		position = position_;
		texturePath = texturePath_;
		BookFlip book = new BookFlip();
		return book;
	}

	public void Update()
	{
		StateManager.Update();
	}

	/// <summary>
	/// Pixel distance moved since the last call while the left button is held; 0 otherwise and on
	/// the press frame, where _oldMousePos is reset. Example: (100,200) to (103,204) gives 5. The
	/// click checks read this, so they see a stale value unless it runs first.
	/// </summary>
	public void UpdateMouse()
	{
		_mouseSpeed = 0f;
		if (Input.GetMouseButtonDown(0))
		{
			_oldMousePos = Input.mousePosition;
		}
		if (Input.GetMouseButton(0))
		{
			_mouseSpeed = Mathf.Abs((_oldMousePos - Input.mousePosition).magnitude);
		}
		_oldMousePos = Input.mousePosition;
	}

	public void Destroy()
	{
		Object.Destroy(FixedRightPage);
		Object.Destroy(FixedLeftPage);
		Object.Destroy(StuckedGhost);
		Object.Destroy(DynamicPage);
		DestroyAllDetailsVEs();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		_stateManager.Change(new BookState_Default(this));
	}

	/// <summary>
	/// id is the side, positive right and negative left. Example: right turn of page 3 with 3 stuck
	/// gives front 3, back 4, else 3 and 3; a left turn from 4 checks page 3 and, if stuck, gives
	/// front 3, back 4.
	/// </summary>
	public void CreateDynamicPage(int id, int pageIndex)
	{
		// Only one turning page exists at a time.
		if (DynamicPage != null)
		{
			GameObject.Destroy(DynamicPage);
		}

		DynamicPage = new GameObject();
		DynamicPageScript = DynamicPage.AddComponent(typeof(PageFlipDynamicScript)) as PageFlipDynamicScript;
		DynamicPageScript.Side = id;
		DynamicPageScript.Book = this;
		bool stucked = StuckedIndexList.Contains(pageIndex + (id < 0 ? -1 : 0));
		DynamicPageScript.Stucked = stucked;
		DynamicPageScript.SetFrontIndex(pageIndex + (id < 0 ? (stucked ? -1 : 0) : 0));
		DynamicPageScript.SetBackIndex(pageIndex + (id > 0 ? (stucked ? 1 : 0) : 0));
		// A right page starts showing its front face, a left page its back face.
		if (id > 0)
			DynamicPageScript.SetShowedIndex (DynamicPageScript.FrontIndex, "a", EmptyIndexList.Contains(DynamicPageScript.FrontIndex + "a"));
		else
			DynamicPageScript.SetShowedIndex (DynamicPageScript.BackIndex, "b", EmptyIndexList.Contains(DynamicPageScript.BackIndex + "b"));
		// Seeds the new page with the fixed page's points, so its Start keeps them instead of
		// building a flat grid.
		DynamicPageScript.CopyFrom((id < 0) ? FixedLeftPageScript : FixedRightPageScript);
	}

	/// <summary>
	/// Needs DynamicPageScript. The ghost takes the far index and the dynamic page collapses both
	/// indexes to the near one. Example: right side, front 3, back 4: ghost shows 4a, dynamic page
	/// shows texture3 with no side letter.
	/// </summary>
	public void CreateStuckedGhost()
	{
		StuckedGhost = new GameObject();
		StuckedGhostScript = StuckedGhost.AddComponent(typeof(PageFlipGhostScript)) as PageFlipGhostScript;
		StuckedGhostScript.Side = DynamicPageScript.Side;

		int ghostPageIndex = DynamicPageScript.Side > 0 ? DynamicPageScript.BackIndex : DynamicPageScript.FrontIndex;
		int dynamicPageIndex = DynamicPageScript.Side > 0 ? DynamicPageScript.FrontIndex : DynamicPageScript.BackIndex;

		StuckedGhostScript.SetFrontIndex(ghostPageIndex);
		StuckedGhostScript.SetBackIndex(ghostPageIndex);

		DynamicPageScript.SetBackIndex(dynamicPageIndex);
		DynamicPageScript.SetFrontIndex(dynamicPageIndex);
        DynamicPageScript.SetShowedIndex(dynamicPageIndex, string.Empty, false);
        if (DynamicPageScript.Side > 0)
            StuckedGhostScript.SetShowedIndex(StuckedGhostScript.FrontIndex, "a");
        else
            StuckedGhostScript.SetShowedIndex(StuckedGhostScript.BackIndex, "b");

        StuckedGhostScript.CopyFrom(DynamicPageScript);
	}

	/// <summary>
	/// id -1 picks the left page, any other id the right; negative ids use letter b, others a.
	/// Example: (1, 4) shows 4a and loads details for 4a into slot 0.
	/// </summary>
	public void SetFixedPage(int id, int pageIndex)
	{
		PageFlipFixedScript handler = id == -1 ? FixedLeftPageScript : FixedRightPageScript;
		string index = id < 0 ? "b" : "a";
		handler.SetShowedIndex(pageIndex, index, EmptyIndexList.Contains(pageIndex + index));

		AddDetailsPrefabs(pageIndex + index, id < 0 ? 1 : 0);
	}

	private void AddDetailsPrefabs(string tIndex, int aOrB)
	{
		// The old details object is removed even when no details path is set.
		if (details[aOrB] != null)
		{
			GameObject.Destroy(details[aOrB]);
		}

		if (string.IsNullOrEmpty(detailsPrefabsPath))
		{
			return;
		}

		if (detailVEs == null)
			detailVEs = new List<IAdventureElementView>();

		details[aOrB] = ResourcesManager.Self.GetGameObjectFromCustomPrefab(detailsPrefabsPath + "PageDetails_texture" + tIndex);

		// A null result leaves the slot empty.
		if (details[aOrB] == null)
			return;

		// Each child becomes a hidden clickable OBSERVE element that calls hClickOnDetail.
		foreach (Transform t in details[aOrB].transform)
		{
			if (t.renderer != null)
			{
				t.renderer.enabled = false;
			}

			IAdventureElementView vew = MiniGamesUtils.CreateNewActiveViewElementOnGameObject(t.name, t.name, "OBSERVE", hClickOnDetail);
			if (!detailVEs.Contains(vew))
				detailVEs.Add(vew);
		}
	}

	private void hClickOnDetail(ActionLogic action)
	{
		if (OnClickOnDetail != null)
			OnClickOnDetail.Invoke(action.parent.parentElement.Def.ID);
	}

	private void DestroyAllDetailsVEs()
	{
		if (detailVEs == null)
			return;

		IAdventureElementView[] ver = detailVEs.ToArray();
		foreach (IAdventureElementView g in ver)
		{
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(g, true);
		}
	}

	public void Click()
	{
		_clicked = true;
	}

	public bool IsMouseDown()
	{
		return Input.GetMouseButton(0);
	}

	public bool IsRightPartClicked()
	{
		// At or past MaxPage, OnMaxPage fires once: subscribers are cleared right after, so later
		// calls only return false.
		if (CurrentPage >= MaxPage)
		{
			if (OnMaxPage!=null)
				OnMaxPage.Invoke();
			OnMaxPage = null;

			return false;
		}
		if (Locked)
		{
			return false;
		}
		if (Input.GetMouseButton(0))
		{
			Debug.Log(_mouseSpeed);
			// Needs more than 2 pixels of movement this frame, the pointer above the bottom 128
			// pixels and in the right half; Screen.width / 2 is integer division, so 1025 gives
			// 512.
			if (_mouseSpeed > 2f)
			{
				if (Input.mousePosition.y < 128.0)
				{
					return false;
				}
				if (Input.mousePosition.x > (float)(Screen.width / 2))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsLeftPartClicked()
	{
		// With MinPage 0, pages 0 and 1 cannot turn back.
		if (CurrentPage <= MinPage + 1)
		{
			return false;
		}
		if (Locked)
		{
			return false;
		}
		if (Input.GetMouseButton(0))
		{
			Debug.Log(_mouseSpeed);
			if (_mouseSpeed > 2f)
			{
				if (Input.mousePosition.y < 128.0)
				{
					return false;
				}
				if (Input.mousePosition.x < (float)(Screen.width / 2))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsCurrentPage(string index)
	{
		// int.Parse throws FormatException on non-numeric text.
		int i = int.Parse(index);
		// A destroyed dynamic page also equals null under Unity's == overload, so this turns true
		// once a faded page removes itself.
		if (CurrentPage == i && DynamicPage == null)
			return true;

		return false;
	}

	/// <summary>
	/// Example: "3" shows 3b on the left and 4a on the right and reloads details for both.
	/// </summary>
	public void SetCurrentPage(string index)
	{
		int i = int.Parse(index);

		CurrentPage = i;

		SetFixedPage(1, i + 1);
		SetFixedPage(-1, i);
	}
}
