/*
 * Swaps the texture of the object named "Tenda" to textureB when the logic reaches "STRAPPATA";
 * "FIRSTSTATE" and any other state leave the texture unchanged.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC06tendaAnimationScript : AdventureElementViewBehaviour
{
	protected GameObject _tendaPlane;
	
	public Texture2D textureA;
	public Texture2D textureB;
	
	
    public override void Start()
    {
		
        _tendaPlane = GameObject.Find("Tenda");
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        

        if (logic == null) return;
		
		switch(logic.CurrentStateID)
		{
			case "FIRSTSTATE":
				
			break;
			
			
			
			
			
			case "STRAPPATA":
				
				// The comparison avoids reassigning the same texture on every frame.
				if(_tendaPlane.renderer.material.mainTexture != textureB)
				{
					_tendaPlane.renderer.material.mainTexture = textureB;
				}
			break;
		}

		
    }
	
}
