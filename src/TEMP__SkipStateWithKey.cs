/*
 * While active, writes a SKIP event for Parent each time K is released. Update is driven by an
 * UpdaterScript on a helper GameObject, which Destroy removes.
 */
using UnityEngine;
using PelveTec.Events;

public class TEMP__SkipStateWithKey  : StateScriptableObjectState
{
    GameObject goU;

    public override void Initialize()
    {
        Debug.Log("TEST TEMPLATE");
        goU = new GameObject("Updater");
        goU.AddComponent<UpdaterScript>().OnUpdate += Update;
    }

    public override void Update()
    {
        if(Input.GetKeyUp(KeyCode.K))
        {
            IEventManager em = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
            em.WriteEvent(Parent, "SKIP");
        }

        base.Update();
    }
    
    public override void Destroy()
    {
        GameObject.Destroy(goU);
        base.Destroy();
    }
}
