/*
 * Moves the beam aside in "SPOSTANDO" and "SPOSTATO". The "trave" child eases toward a fixed local
 * position, and "legnaccio" snaps to a fixed local pose. Both transforms are found under the scene
 * object "amcarc12_GI".
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC12TraveScript : AdventureElementViewBehaviour {
	
	protected Transform traveGO;
    protected Transform legnaccioGO;
	
	protected Vector3 _traveTarget = new Vector3(0, 0, -0.2536257F);
	protected Vector3 _legnaccioTarget = new Vector3(0.04853209f, -3.300411f, -8.184297f);
    protected Quaternion _legnaccioTargetRotation = Quaternion.Euler(59.1458f, -180f, -180f);
	
	
	bool _soundFlag;
	
    public override void Start()
    {	
        base.Start();
		
		// Both lookups run after base.Start and need "amcarc12_GI" to exist in the scene.
		traveGO = GameObjectUtils.GetChildsByNameRecursive("trave", GameObject.Find("amcarc12_GI").transform);
        legnaccioGO = GameObjectUtils.GetChildsByNameRecursive("legnaccio", GameObject.Find("amcarc12_GI").transform);
    }
    
    public override void Update()
    {
        base.Update();
		
		if(logic == null) return;
		
		switch(logic.CurrentStateID)
		{
			case "SPOSTANDO":
				
				// _soundFlag is set the first time "SPOSTANDO" is seen and is never reset in this
				// class.
				if(_soundFlag == false)
				{
					_soundFlag = true;
				}
                // Lerp with t = 10 * deltaTime closes a fixed fraction of the remaining gap each
                // frame, so the beam slows as it nears the target.
                traveGO.localPosition = Vector3.Lerp(traveGO.localPosition, _traveTarget, 10f * Time.deltaTime);

                legnaccioGO.localPosition = _legnaccioTarget;
                legnaccioGO.localRotation = _legnaccioTargetRotation;
            break;
			
			case "SPOSTATO":

                traveGO.localPosition = Vector3.Lerp(traveGO.localPosition, _traveTarget, 10 * Time.deltaTime);

                legnaccioGO.localPosition = _legnaccioTarget;
                legnaccioGO.localRotation = _legnaccioTargetRotation;
            break;
		}
    }
}
