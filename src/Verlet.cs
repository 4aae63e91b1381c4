/*
 * Small Verlet simulation. A point stores its current and previous positions, and Update moves it
 * on by their difference, with no forces or time step. A stick links two points and pulls them
 * back toward the distance they had when it was built.
 */
using System;
using UnityEngine;

public class VerletPoint
{	
	public float x;
	public float y;
	public float z;
	
	protected float oldX;
	protected float oldY;
	protected float oldZ;
	
	public VerletPoint(float x_, float y_, float z_)
	{
		SetPosition(x_, y_, z_);
	}
	
	public void SetPosition(float x_, float y_, float z_)
	{
		// Setting the old position equal to the new one zeroes the implied velocity.
		x = oldX = x_;
		y = oldY = y_;
		z = oldZ = z_;
	}

	public void Update()
	{
		float tempx = x;
		float tempy = y;
		float tempz = z;

		// With an old x of 1 and an x of 3, x becomes 5 and the old x becomes 3.
		x += x - oldX;
		y += y - oldY;
		z += z - oldZ;

		oldX = tempx;
		oldY = tempy;
		oldZ = tempz;
	}
}

public class VerletStick
{
	public VerletPoint pointA;
	public VerletPoint pointB;

	private float hypotenuse;

	public VerletStick(VerletPoint a, VerletPoint b)
	{
		pointA = a;
		pointB = b;
		float x = a.x - b.x;
		float y = a.y - b.y;
		float z = a.z - b.z;
		// Rest length, taken from where the points are when the stick is made.
		this.hypotenuse = (float)Math.Sqrt(x * x + y * y + z * z);
	}

	public void Contract()
	{
		float x = this.pointB.x - this.pointA.x;
		float y = this.pointB.y - this.pointA.y;
		float z = this.pointB.z - this.pointA.z;
		float formula = (float)Math.Sqrt(x * x + y * y + z * z);
		// The length error is scaled by 1.1 and split evenly between the ends. With a rest length
		// of 2 and a current length of 3, each end moves 0.55 inward, leaving 1.9.
		float result = (this.hypotenuse - formula) * 1.1f;
		float resultx = (result * x / formula) * 0.5f;
		float resulty = (result * y / formula) * 0.5f;
		float resultz = (result * z / formula) * 0.5f;
		this.pointA.x -= resultx;
		this.pointA.y -= resulty;
		this.pointA.z -= resultz;
		this.pointB.x += resultx;
		this.pointB.y += resulty;
		this.pointB.z += resultz;
	}
}
