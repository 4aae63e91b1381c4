/*
 * Singleton sine lookup table with 3600 entries at tenth-of-a-degree steps, filled once by the
 * private constructor.
 */
using UnityEngine;

public class EvilLib{
    private EvilLib(){
        sin360 = new float[360*10];
        float degreetorad = Mathf.PI/180.0f;
        for(int i=0; i<360*10; ++i)
            sin360[i] = (float)System.Math.Sin(i/10.0f*degreetorad);
    }
    public static readonly EvilLib instance = new EvilLib();
    private static EvilLib Instance {
        get {
            return instance;
        }
    }

    private float[] sin360;

    public float Math_Sin360(float _in)
    {
        // Truncates to the nearest lower tenth without interpolating. For example, -30.25 wraps to
        // 329.75, which reads index 3297.
        _in %= 360.0f;
        if (_in < 0.0f) _in = (_in + 360.0f) % 360.0f;
        int floor = (int)System.Math.Truncate(_in*10.0f);
        return sin360[floor];
    }
}
