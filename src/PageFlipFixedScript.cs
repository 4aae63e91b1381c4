/*
 * Page lying flat on one side of the spread. Initialize shapes it once with UpdateFlipFast, pins
 * the binding and writes the mesh; FixedUpdate is empty, so the shape stays. A book at z 0 is
 * pushed 2 units forward, and the left page is turned 180 degrees about y, which is why dynamic
 * pages negate its x and z when fading into it.
 */
using UnityEngine;

public class PageFlipFixedScript : PageFlipBaseScript
{
	protected float lifeTime;

	public int AutoStartSteps = 140;

	public void Start()
	{
		base.Start();
	}

	public override void Initialize()
	{
		UpdateFlipFast();
		UpdateRilegatura();
		UpdateGeom();

		if (BookFlip.position.z == 0f)
		{
			base.gameObject.transform.position = Vector3.forward * 2f + BookFlip.position;
		}

		if (Side == -1)
		{
			base.gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
	}

	public void FixedUpdate()
	{

	}

	protected void UpdateStandard()
	{
		int iters = points.Length;
		UpdateFlip();
		int v = ROWS;
		while (v < iters)
		{
			points[v].Update();
			v++;
		}
		iters = sticks.Length;
		// 40 contraction passes here against 30 on dynamic pages, and z is not clamped.
		int it = 40;
		for (int j = 0; j < it; j++)
		{
			for (int i = 0; i < iters; i++)
			{
				sticks[i].Contract();
			}
		}
		UpdateRilegatura();
		UpdateGeom();
	}

	protected void UpdateStandardFast()
	{
		UpdateFlipFast();
		int iters = points.Length;
		
		for (int v = ROWS; v < iters; v++)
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

	protected void UpdateFlip()
	{
		for (int y = 0; y < ROWS; y++)
		{

			float value = (float)y * pageWidth;

			// c is 0 on row 15 and at pageAngle 1.5 and flips sign for the left page; dividing by
			// 35.3 and 25.7 keeps the bend small.
			float c = ((float)(y - 15) / 59f) * (5.1f * Mathf.Abs(pageAngle - 1.5f));
			if (Side == -1)
				c = -((float)(y - 15) / 59f) * (5.1f * Mathf.Abs(pageAngle - 1.5f));
				
			float calc = 0f + value * Mathf.Sin((pageAngle - c*2) / 35.3f);
			float spread = value * Mathf.Cos((pageAngle - c * 2) / 25.7f);
			int yHeight = 120;


			points[y].SetPosition(0f, -yHeight + y * pageHeight, 0f);
			points[y * ROWS].SetPosition(spread, -yHeight, -calc);
			points[(y + 1) * ROWS - 1].SetPosition(spread, yHeight, -calc);
		}
		// Also places point 575 from pageAngle and pageH on an ellipse with radii 192 and 240
		// around x = z = 120.
		float off = Mathf.Cos(45f + pageAngle / 45f) * 200f;
		int apl = lastVertex;
		points[apl].SetPosition(120f - 192 * Mathf.Cos((pageAngle - 90 + off)), 10f + pageH, 120f - 240 * Mathf.Sin((pageAngle - 90 + off)));
	}

	protected void UpdateFlipFast()
	{
		for (int y = 0; y < ROWS; y++)
		{
			float value = (float)y * pageWidth;

			float c = ((float)(y - 15) / 59.0f) * (5.1f * Mathf.Abs(pageAngle - 1.5f));
			if (Side == -1)
				c = -((float)(y - 15) / 59.0f) * (5.1f * Mathf.Abs(pageAngle - 1.5f));
			float calc = 0f + value * Mathf.Sin((pageAngle - c * 2) / 35.3f);
			float spread = value * Mathf.Cos((pageAngle - c * 2) / 25.7f);
			int yHeight = 120;
			for (int x = 0; x < COLS; x++)
			{
				float off = Mathf.Cos((x + 2) / 3f) * 2;
				// oo adds a z wave of 16 * cos(y / 5) whose sign follows Side. Example: row 15 has
				// c = 0, so its points sit at spread 90 and calc 0 before off and oo.
				float oo = Mathf.Cos((float)y / 5.0f) * (float) Side;
				points[(y * ROWS) + x].SetPosition(spread + off, ((float)x * (float)pageHeight * 1.0f) - yHeight + 3, -calc + oo*16);
			}
			points[y].SetPosition(0f, -yHeight + y * pageHeight, 0f);
		}
	}
}
