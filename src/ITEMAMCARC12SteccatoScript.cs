/*
 * Knocks the fence down when the logic enters "ROMPENDO". After a 1.25 s delay, the
 * "steccatoParent" child rotates on z from 0 to -91 degrees over 1 s with InOutCubic easing,
 * keeping the x and y Euler angles captured at Start. A sound clip plays at the main camera on the
 * first progress step. _down makes this sequence start only once per instance.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC12SteccatoScript : AdventureElementViewBehaviour {
    protected bool _down;

    protected Transform _steccatoParent;

    protected Vector3 _steccatoParentEuler;
	
	bool _sound = true;
    
	public override void Start () {
        base.Start();
		
        _steccatoParent = GameObjectUtils.GetChildsByNameRecursive("steccatoParent" , this.transform); 
        // World Euler angles are captured after base.Start; only their x and y are reused while
        // the fence falls.
        _steccatoParentEuler = _steccatoParent.transform.rotation.eulerAngles;
		
	}
    
    public override void Update()
    {
        base.Update();

        if (logic == null) return;
		
		switch(logic.CurrentStateID)
		{
			case "ROMPENDO":
				
				 if (!_down)
                {
                    // The outer 0-to-1 ease is only a 1.25 s delay before the fall starts.
                    Easing easing = Easing.easeFloat(0, 1, 1.25f, EasingType.Linear).setOnEasingComplete(delegate()
                    {
                        Easing ease = Easing.easeFloat(0, -91F, 1, EasingType.InOutCubic)
                                .setOnEasingProgressFloat(delegate(Easing es, float val)
                                                                  {
                                 if (_steccatoParent != null)
                                                                      _steccatoParent.transform.rotation
                                                                        = Quaternion.Euler(_steccatoParentEuler.x, _steccatoParentEuler.y, val);

                                 // _sound is cleared after the first progress callback, so the
                                 // clip plays once and not on every eased frame.
                                 if (_sound)
                                                                      AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/butta cancelletto"),
                                          Camera.main.transform.position, ResourcesManager.Self.sfxVolume);

                                 _sound = false;
                             });
                    });

                    _down = true;
                }


            
			
			break;
		}

    }
}
