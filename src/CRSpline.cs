using UnityEngine;

[System.Serializable]
public class CRSpline {// Catmul Rom Spline
	// Points
	public Vector3[] pts;
	
	public CRSpline(params Vector3[] pts) {
		this.pts = new Vector3[pts.Length];
		System.Array.Copy(pts,this.pts,pts.Length);
	}
	
	// This function returns a point on the spline, interpolated acording a value between  0 and 1 
	public Vector3 Interp(float t) {    
		// Let's calculate on wich pair of vertex is the interpolated position
		var cPair = pts.Length-3;
		var pair = Mathf.Min(Mathf.FloorToInt(t*(cPair)), cPair-1);
		
		// and which is the relative distance between this two vertex according t
		var u = t*(cPair) - pair;
		
	
		Vector3 a = pts[pair];
		Vector3 b = pts[pair+1];
		Vector3 c = pts[pair+2];
		Vector3 d = pts[pair+3];
		
		return .5f * (
		        ( -a + 3f * b - 3f * c + d) * (u * u * u)
		        +(2f * a - 5f * b + 4f * c - d) * (u * u)
		        +(-a + c) * u
		        + 2f * b);	
	}
	
	public Vector3 Velocity(float t) {
		
		var cPair = pts.Length-3;
		var pair = Mathf.Min(Mathf.FloorToInt(t*(cPair)), cPair-1);	
		var u = t*(cPair) - pair;
		
		Vector3 a = pts[pair];
		Vector3 b = pts[pair+1];
		Vector3 c = pts[pair+2];
		Vector3 d = pts[pair+3];
		
		return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u) 
				 + (2f * a - 5f * b + 4f * c - d) * u 
				 +  .5f * c 
				+ -.5f * a;
	}
	
	public void GizmoDraw(float t) {
		Gizmos.color = Color.white;
		Vector3 prev = Interp(0);
		for (int i = 1; i <= 20; i++) {
			float r = (float)i / 20.0f;
			Vector3 pos = Interp(r);
			Gizmos.DrawLine(pos, prev);
			prev = pos;
		}
        Gizmos.color = Color.blue;
        Vector3 pos2 = Interp(t);
        Gizmos.DrawLine(pos2, pos2 + Velocity(t));
    }
}
