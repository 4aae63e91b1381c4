/*
 * Animates the door plane found by the name "_DoorPlane". Start fixes the element ID and sets a
 * pivot at the plane's position shifted back by half its renderer depth along z. In
 * "PORTA_APRENDO" the plane turns about the vertical axis through that pivot at -60 degrees per
 * second. The open and closed states snap the plane to fixed local poses. GuardiaBussa starts the
 * opening.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC05doorOpenAnimationScript : AdventureElementViewBehaviour
{
    float curAngle;
    Vector3 assi;
	Vector3 pos = Vector3.zero;
	float maxAngle = 91.0f;
	float startAngle = 270;
	float vel = -60;
	
	protected GameObject _DoorPlane;
	
	protected Vector3 _OpenLocalPos = new Vector3(0.1717693f, -0.1683899f, -0.01122591f);
    protected Quaternion _OpenLocalRot = Quaternion.Euler(-7.049111E-06f, -5.118916E-07f, 91.92836f);

    protected Vector3 _CloseLocalPos = new Vector3(0, 0, -0.01122591f);
    protected Quaternion _CloseLocalRot = Quaternion.Euler(Vector3.zero);
	

    public override void Start()
    {
        _DoorPlane = GameObject.Find("_DoorPlane");
        // Replaces any inspector value with a fixed element ID before base.Start runs.
        logicElementID = "ITEM_Door_AMCARC05_SCENE_AMCARC01";
        pos = new Vector3(_DoorPlane.transform.position.x, _DoorPlane.transform.position.y,_DoorPlane.transform.position.z - _DoorPlane.renderer.bounds.size.z/2);
        // Overwrites startAngle with the plane's current rotation angle, in degrees, taken from
        // ToAngleAxis.
        _DoorPlane.transform.localRotation.ToAngleAxis(out startAngle, out assi);
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        

        if (logic == null) return;
        switch(logic.CurrentStateID)
		{
			case "PORTA_APRENDO":

                
                // curAngle starts at 0, so the first frame always rotates. Rotation continues
                // until the angle read back from localRotation reaches 91 degrees.
                if (curAngle < maxAngle || curAngle == 0)
				{
                    _DoorPlane.transform.RotateAround(pos, Vector3.up, vel * Time.deltaTime);
                    _DoorPlane.transform.localRotation.ToAngleAxis(out curAngle, out assi);
                }
                break;
		
		    case "PORTA_APERTA":
		    case "PORTA_APERTA_FINALE":
                _DoorPlane.transform.localPosition = _OpenLocalPos;
                _DoorPlane.transform.localRotation = _OpenLocalRot;
                break;
				
			case "PORTA_CHIUSA":
                _DoorPlane.transform.localPosition = _CloseLocalPos;
                _DoorPlane.transform.localRotation = _CloseLocalRot;
                break;
		}
		
		
		

    }
    
    /// <summary>
    /// Does nothing if the logic element is not yet bound.
    /// </summary>
    public void GuardiaBussa()
    {
        if (logic != null)
        {
            logic.ChangeState("PORTA_APRENDO");
        }
    }
}
