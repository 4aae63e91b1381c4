/*
 * Moves its object to the point under the pointer on a horizontal plane. Start builds an invisible
 * 100 by 100 cube collider at y -1. Each Update raycasts the pointer against that collider,
 * reading the pointer from the IInputManager service when present, else from Input.mousePosition.
 */
using UnityEngine;
using PelveTec.Inputs;
using PelveTec.AdventureEngine;

public class FollowMousePos : MonoBehaviour {

	private Vector3 objpos;
	private Vector3 startpos;
	private GameObject cube_collider;
    private RaycastHit hitInfo;

    private IInputManager _inputManager;

    private float _sens = 1.0f;
	void Start ()
	{
		objpos = transform.position;
		startpos=transform.position;
		
		cube_collider = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube_collider.transform.position=new Vector3(0,-1.0f,0);
		cube_collider.transform.localScale=new Vector3(100,0.1f,100);
		cube_collider.name="_collider_pickmouse";
        Destroy(cube_collider.renderer);
        _inputManager = ApplicationManager.current.Services.Get<IInputManager>() as IInputManager;
    }
	
	void Update () 
	{
        Vector3 mousePos = new Vector3();
        if (_inputManager != null) {
            mousePos = _inputManager.Position;
        } else {
            mousePos = Input.mousePosition;
        }
        // A miss, or a hit beyond distance 10, leaves the object where it was. On a hit, x and z
        // follow the point while y stays fixed at 0.8.
        if (cube_collider.collider.Raycast(Camera.mainCamera.ScreenPointToRay(mousePos), out hitInfo, 10))
        {
            objpos.x = hitInfo.point.x;
            objpos.y = 0.8f;
            objpos.z = hitInfo.point.z;
            transform.position = objpos;
        }
	}
}
