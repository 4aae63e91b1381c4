/*
 * Hides the trap objects "trappola2" and "trappola3" at Start. While the logic is in a trap-placed
 * state, trap2 is shown. In the states after the trap has fired, trap2 is hidden and trap3 is
 * shown.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC12TrapPlaceScript : AdventureElementViewBehaviour
{
    protected GameObject _trap2;
    protected GameObject _trap3;
    // Use this for initialization
    public override void Start ()
    {
        
        _trap2 = GameObject.Find("trappola2");
        _trap3 = GameObject.Find("trappola3");
		
		// Each object is guarded on its own, so a missing one does not stop the other from being
		// hidden.
		if(_trap2 != null)
        _trap2.SetActiveRecursively(false);
		
		
		if(_trap3 != null)
        _trap3.SetActiveRecursively(false);
		
        base.Start();

    }

    public override void Update()
    {
        base.Update();

        if (logic == null) return;
        // Update stops if trap2 was not found; trap3 is not checked here.
        if (_trap2 == null) return;
        switch(logic.CurrentStateID)
        {
            case "CON_TRAPPOLA":
			case "CON_TRAPPOLA_CON_NOCE":
            case "TRAPPOLA_ATTIVA":
                
                // Checking the active flag first avoids calling SetActiveRecursively on every
                // frame.
                if(_trap2.active == false)
                {
                    _trap2.SetActiveRecursively(true);
                }
                   
            break;
			case "TRAPPOLA_CON_SCOIATTOLO_MORTO":
			case "TRAPPOLA_CON_SCOIATTOLO_MORTO_PARENTAL":
			case "TRAPPOLA_USATA":
				if(_trap2.active == true)
                {
                    _trap2.SetActiveRecursively(false);
                }
				
				if(_trap3.active == false)
                {
                    _trap3.SetActiveRecursively(true);
                }
				
			break;
        }
    }
}
