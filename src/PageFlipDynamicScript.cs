/*
 * Page that is being turned. Initialize settles its copied shape with five full relaxation steps,
 * mirrors it by scaling x with Side and places it at BookFlip.position. FixedUpdate then runs
 * UpdateStandardFast, which sets every point from pageAngle without stick contraction, while
 * UpdateInput turns mouse drags into angle changes and, after release, eases the angle to 0 or 3.
 * Dissolve stops this, and LateUpdate blends the mesh into a fixed page until the object destroys
 * itself.
 */
using UnityEngine;

public class PageFlipDynamicScript : PageFlipBaseScript
{

	protected bool _fading;

	protected float fadeTime;

	protected float delayer;

	public bool Stucked;

	public bool ignoreInput;

	protected PageFlipFixedScript _fadingTarget;

	/// <summary>
	/// May be null; face swaps then never use the empty texture.
	/// </summary>
	public BookFlip Book;

	protected float acceleration = 40f;

	public float dx;

	public float lastMx;

	private bool _mouseDown;

	public virtual void Start()
	{
		Debug.Log("NEW DYNAMIC PAGE");
		base.Start();
	}

	public override void Initialize()
	{
		UpdateFlip();
		UpdateRilegatura();
		UpdateGeom();
		// Full steps with stick contraction settle the copied points before the fast per-frame
		// updates take over.
		for (int j = 0; j < 5; j++)
		{
			UpdateStandard();
		}

		// Negative Side flips the mesh along x for the left page.
		base.gameObject.transform.localScale = new Vector3(Side * BookFlip.scale.x, 1f * BookFlip.scale.y, 1f * BookFlip.scale.z);
		base.gameObject.transform.position = BookFlip.position;

		base.gameObject.renderer.material.renderQueue = 100000;
		base.gameObject.renderer.material.SetFloat("_Shininess", 1f);
	}

	protected override Material GetMaterial()
	{
		return new Material(Shader.Find("Transparent/Cutout/BookFlip"));
	}

	public void FixedUpdate()
	{
		base.gameObject.renderer.material.renderQueue = 100000;
		base.gameObject.renderer.material.SetFloat("_Shininess", 1f);
		// Simulation stops while fading so UpdateGeom does not overwrite the vertices UpdateFade
		// writes.
		if (!_fading)
		{
			UpdateStandardFast();
			return;
		}
	}

	public void LateUpdate()
	{
		if (_fading)
		{
			UpdateFade();
		}
	}

	protected void UpdateStandard()
	{
		UpdateFlip();
		int len = points.Length;

		// Row 0 is the binding and is skipped; z is clamped to 0 or less before each Verlet step.
		for (int v = ROWS; v < len; v++)
		{
			if (points[v].z > 0f)
			{
				points[v].z = 0;
			}
			points[v].Update();
		}

		len = sticks.Length;
		// 30 passes over all 1104 links; the binding is pinned again afterwards because
		// contraction can move it.
		int it = 30;
		for (int j = 0; j < it; j++)
		{
			for (int i = 0; i < len; i++)
			{
				sticks[i].Contract();
			}
		}

		UpdateRilegatura();
		UpdateGeom();
	}

	protected void UpdateStandardFast()
	{
		// No contraction here: UpdateFlipFast places every point directly.
		UpdateFlipFast();
		int len = points.Length;

		for (int v = ROWS; v < len; v++)
		{
			if (points[v].z > 0f)
			{
				points[v].z = 0;
			}
			points[v].Update();
		}

		UpdateRilegatura();
		UpdateGeom();
	}

	public void UpdateFade()
	{
		// Advances one step only after more than 0.02 s has gathered.
		delayer += Time.deltaTime;
		if (delayer > 0.02f)
		{
			delayer = 0f;
			fadeTime += 1f;
		}
		else
		{
			return;
		}

		Vector3[] targetV = _fadingTarget.mesh.vertices;
		Vector3[] mv = mesh.vertices;

		int len = mv.Length;
		// Each step closes 20% of the gap; a left target is rotated 180 degrees about y, so its x
		// and z are negated. After 11 steps, when fadeTime passes 10, about 9% remains and the
		// object is destroyed.
		for (int i = 0; i < len; i++)
		{
			Vector3 v = targetV[i];
			if (_fadingTarget.Side == -1)
			{
				v.x = -v.x;
				v.z = -v.z;
			}
			mv[i] = Vector3.Lerp(mv[i], v, 0.2f);
		}

		mesh.vertices = mv;

		if (fadeTime > 10f)
		{
			Object.Destroy(base.gameObject);
		}
	}

	protected void UpdateFlip()
	{
		for (int y = 0; y < ROWS; y++)
		{
			float yPos = y * pageWidth;
			// c adds curl that grows with the row: 0 at pageAngle 0 or 3, largest at 1.5; row 10
			// at 1.5 gives 0.75.
			float c = ((float)y / 20.0f) * (1.5f - Mathf.Abs(pageAngle - 1.5f));
			float calc = 0f + yPos * Mathf.Sin(pageAngle + c);
			float spread = yPos * Mathf.Cos(pageAngle + c);
			float yHeight = (ROWS * pageHeight) / 2;
			points[y].SetPosition(0f, -yHeight + y * pageHeight, 0f);
			// Only the two end points of each row are set; stick contraction moves the rest.
			points[y * ROWS].SetPosition(spread, -yHeight, -calc);
			points[(y + 1) * ROWS - 1].SetPosition(spread, yHeight, -calc);
		}

		if (!ignoreInput)
			UpdateInput();

		pageAngle = Mathf.Clamp(pageAngle, 0f, 3f);

		pageH = Mathf.Clamp(pageH, -300f, 300f);

		// A right page shows its front below angle 1 and its back above, a left page the opposite;
		// when FrontIndex equals BackIndex only the side letter changes.
		if ((pageAngle < 1f && Side == 1) || (pageAngle > 1f && Side == -1))
		{
			if (ShowedIndex == BackIndex)
			{
				bool empty;
				if (Book!=null)
					empty = Book.EmptyIndexList.Contains(FrontIndex + "a");
				else
					empty = false;
				SetShowedIndex(FrontIndex, "a", empty);
			}
		}
		else
			if (ShowedIndex == FrontIndex)
			{
				bool empty;
				if (Book != null)
					empty = Book.EmptyIndexList.Contains(BackIndex + "b");
				else
					empty = false;
				SetShowedIndex(BackIndex, "b", empty);
			}
	}

	
	protected void UpdateFlipFast()
	{
		for (int y = 0; y < ROWS; y++)
		{
			float yPos = y * pageWidth;
			float c = ((float)y / 20.0f) * (1.5f - Mathf.Abs(pageAngle - 1.5f));
			float calc = 0f + yPos * Mathf.Sin(pageAngle + c);
			float spread = yPos * Mathf.Cos(pageAngle + c);
			float yHeight = (ROWS * pageHeight) / 2;
			for (int x = 0; x < COLS; x++)
			{
				// off adds a small ripple across the columns, pushed into z three times as
				// strongly.
				float off = Mathf.Cos((x + 2) / 3f) * 2;
				points[(y*ROWS) + x].SetPosition(spread + off, ((float)x * (float)pageHeight * 1.0f) - yHeight+3, -calc - off*3);
			}
			points[y].SetPosition(0f, -yHeight + y * pageHeight, 0f);
		}

		// Called even when ignoreInput is set.
		UpdateInput();

		pageAngle = Mathf.Clamp(pageAngle, 0f, 3f);

		pageH = Mathf.Clamp(pageH, -100f, 100f);

		if ((pageAngle < 1f && Side == 1) || (pageAngle > 1f && Side == -1))
		{
			if (ShowedIndex == BackIndex)
			{
				bool empty;
				if (Book != null)
					empty = Book.EmptyIndexList.Contains(FrontIndex + "a");
				else
					empty = false;
				SetShowedIndex(FrontIndex, "a", empty);
			}
		}
		else
			if (ShowedIndex == FrontIndex)
			{
				bool empty;
				if (Book != null)
					empty = Book.EmptyIndexList.Contains(BackIndex + "b");
				else
					empty = false;
				SetShowedIndex(BackIndex, "b", empty);
			}
	}



	/// <summary>
	/// Dragging left raises a right page's angle: dx 8 on a 1000-pixel screen adds 8 / 200 = 0.04.
	/// Screen.width / 5 is integer division.
	/// </summary>
	protected virtual void UpdateInput()
	{
		MouseDown();
		if (Input.GetMouseButtonDown(0))
		{
			mx = Input.mousePosition.x;
			my = Input.mousePosition.y;
		}
		if (Input.GetMouseButton(0))
		{
			dx = mx - Input.mousePosition.x;
			dx = Mathf.Clamp(dx, -8f, 8f);
			pageAngle += dx / (Screen.width/5) * (float)Side;
			pageH -= (my - Input.mousePosition.y) * 2f;
			if (dx != 0f)
			{
				lastMx = dx;
			}
			my = Input.mousePosition.y;
			mx = Input.mousePosition.x;
		}
		else
		{
			// With no recorded direction, the screen half of the pointer picks it.
			if (lastMx == 0f)
			{
				dx = lastMx = ((mx > (float)(Screen.width / 2)) ? 8 : -8);
			}
			// acceleration shrinks each released step (40, 26.7, 17.8...), so speed toward 4.2 or
			// -1.2 grows to the 0.07 cap and the clamp stops the angle at 3 or 0. Example: right
			// page, lastMx 8, angle 1: 3.2 / 26.7 = 0.12, capped at 0.07.
			acceleration /= 1.5f;

			float speed = lastMx * Side > 0f ? (4.2f - pageAngle) / acceleration : (-1.2f - pageAngle) / acceleration;
			
			speed = Mathf.Clamp(speed, -0.07f, 0.07f);
			pageAngle += speed;
			pageH += (0f - pageH) / 40f;
		}
	}

	public virtual void MouseDown()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Moves the page off its exact rest angle and sets the start direction from the screen
			// half.
			if (Side == 1 && pageAngle == 0f)
			{
				pageAngle = 0.2f;
			}
			if (Side == -1 && pageAngle == 3f)
			{
				pageAngle = 2.97f;
			}
			mx = Input.mousePosition.x;
			dx = lastMx = ((mx > (float)(Screen.width / 2)) ? 8 : -8);
		}
	}

	/// <summary>
	/// FixedUpdate stops simulating from now on.
	/// </summary>
	public void Dissolve(PageFlipFixedScript target)
	{
		_fadingTarget = target;
		_fading = true;
	}

	/// <summary>
	/// UpdateGeom recalculates normals, so this lasts only until its next call.
	/// </summary>
	public void RotateAndFlipNormals()
	{
		Vector3[] _normals = mesh.normals;
		for (int v = 0; v < _normals.Length; v++)
		{
			_normals[v] = -_normals[v];
		}
		mesh.normals = _normals;
	}
}
