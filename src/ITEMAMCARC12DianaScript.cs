/*
 * Controls the Diana element's view. Start disables the collider, attaches a "Diana_Mobile" prefab
 * to the element's view object at a fixed local pose, and looks up the "Diana_Fader" renderer and
 * two other logic elements. Each frame, the collider is enabled once INFOCARC_11 is "ON" and Diana
 * is not "AWAY". The fader's alpha is set from the DIANA_STEPS variable in the visible states and
 * from the current state otherwise.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC12DianaScript : AdventureElementViewBehaviour {
    protected GameObject _dianaPlane;

    protected GameObject _dianaGameObject;

    protected Transform _rtCamera;

    protected BlurEffect _blurFx;

    protected Collider _collider;
    protected AdventureElementLogic _oggettoCatalizzatoreLogic;
    protected AdventureElementLogic _infocarc11;

    protected bool _nitido;
    protected Renderer _Diana_Fader_renderer;

    public override void Start()
    {
        // The collider stays off until the condition checked in Update turns it on.
        _collider = collider;
        _collider.enabled = false;

    // Without a current adventure, Start returns here, skipping base.Start and the element
    // lookups.
    if (Adventure.current == null) return;

        GameObject goo = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID("ITEM_AMCARC12_Diana");

        if (goo == null)
        {
            // Falls back to finding the view object by name if the lookup by element ID returns
            // null.
            goo = GameObject.Find("_ViewOf_ITEM_AMCARC12_Diana");
        }

        
        if (goo != null)
        {
            _dianaGameObject = ResourcesManager.Self.GetItemGameObjectFromPrefab("Diana_Mobile");
            _dianaGameObject.name = "Diana";
            _dianaGameObject.transform.parent = goo.transform;
            _dianaGameObject.transform.localPosition = new Vector3(4.139838f, 1.973465f, -5.013074f);
            _dianaGameObject.transform.localRotation = Quaternion.Euler(new Vector3(-81.20987f, -38.90189f, 13.89629f));
            _dianaGameObject.transform.localScale = Vector3.one * 12.28184f;
        }
        
        
        // Requires an object named "Diana_Fader" with a Renderer in the scene.
        _Diana_Fader_renderer = GameObject.Find("Diana_Fader").GetComponent<Renderer>();

        base.Start();

    
        // Both elements are looked up after base.Start, and Update reads them on every frame.
        _oggettoCatalizzatoreLogic = Adventure.current.logic.GetElementByID("ITEM_OggettoCatalizzatore_CMP01");
        _infocarc11 = Adventure.current.logic.GetElementByID("INFOCARC_11");

    }

    public override void Update()
    {
        // These guards run before base.Update, so nothing updates while the adventure or its view
        // is missing.
        if (Adventure.current == null) return;
        if (Adventure.current.view == null) return;

        base.Update();

        if (logic == null) return;


       
        float dianaSteps = _oggettoCatalizzatoreLogic.variables.GetFloat("DIANA_STEPS", 0);

        bool infoCarc11On = _infocarc11.CurrentStateID == "ON";

        bool dianaAway = logic.CurrentStateID == "AWAY";

        // The collider is only ever switched on here. In the else branch the fader is set to alpha
        // 0.5, and the switch below can still override that in its states.
        if (infoCarc11On == true && dianaAway == false)
        {
            if (_collider.enabled == false )
            {
                _collider.enabled = true;
            }
        }
        else
        {
            _Diana_Fader_renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        }
       

        switch (logic.CurrentStateID)
        {
            case "VISIBLE":
            case "VISIBLE1":
            case "INVOCABILE":
                int factor = 5;
                // Alpha is clamp((int)(5 - steps / 2), 0, 10) / 10, with the cast truncating
                // toward zero. Examples: 0 steps gives 0.5, 3 steps gives (int)3.5 = 3 and so 0.3,
                // and 10 or more steps gives 0.
                int result = Mathf.Clamp((int)(factor - dianaSteps / 2), 0, 10);
                _Diana_Fader_renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, result / 10.0f));
                break;
            case "COMPLETE":
                // "COMPLETE" makes the fader fully transparent.
                _Diana_Fader_renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
                break;
        }
    }

    public void OnDisable()
    {
       
    }
}
