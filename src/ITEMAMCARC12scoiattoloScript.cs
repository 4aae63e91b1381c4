/*
 * Animates the squirrel from how far its transform moved since the last frame, choosing a random
 * idle animation when still and "walk" when moving. It switches the parent's AvoidScript by logic
 * state and by whether the current character has a command aimed at this element. Each frame it
 * snaps its own local pose to zero, so it follows whatever moves the parent.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC12scoiattoloScript : AdventureElementViewBehaviour
{
    private Transform _scoiattolo;
    private AvoidScript _avoidScript;

    private Vector3 _oldPos = Vector3.zero;
    private Vector3 _oldRot = Vector3.zero;

    bool idle;


    public override void Start()
    {
        _oldPos = transform.position;
        _oldRot = transform.rotation.eulerAngles;
        // The squirrel model is searched from the parent, and AvoidScript is taken from the parent
        // object.
        _scoiattolo = GameObjectUtils.GetChildsByNameRecursive("scoiattolo", gameObject.transform.parent);
        _avoidScript = transform.parent.gameObject.GetComponent<AvoidScript>();
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        if (logic == null) return;
        if (_scoiattolo == null)
        {
            Debug.Log("NONCELOSCOIATTOLO");
        }

        float a = (_oldPos - transform.position).magnitude;

        // When the squirrel stops, one animation is picked once: Random.Range(0, 10) returns 0 to
        // 9, so "idle" and "pausa0" each have a 5-in-10 chance, played at speed 4. The idle flag
        // prevents re-picking until it moves again.
        if (a < 0.001f)
        {
            if (idle == false)
            {
                string x = Random.Range(0, 10) < 5 ? "idle" : "pausa0";
                _scoiattolo.animation[x].speed = 4;
                _scoiattolo.animation.Play(x);
                idle = true;
            }
        }
        else
        {
            // Walk speed scales with distance moved: 0.02 units in a frame gives speed 2.
            _scoiattolo.animation["walk"].speed = a * 100;
            _scoiattolo.animation.Play("walk");
            idle = false;
        }

        _oldPos = transform.position;
        _oldRot = transform.rotation.eulerAngles;

        

        switch (logic.CurrentStateID)
        {  
            case "DA_OSSERVARE":
            case "DA_OSSERVARE_DOPO_SERVI":
            case "IRRAGGIUNGIBILE":
                break;

            case "FIRSTSTATE":
            case "DEFAULT":
            case "IDLE":
                // Only these states turn avoidance back on; the observe states leave it as it is.
                if (_avoidScript.enabled == false)
                {
                    _avoidScript.enabled = true;
                }
                break;
        }

        // After this reset the transform sits at the parent's origin, so the distance measured
        // next frame is the parent's movement.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(0, 0, 0);

        // Avoidance is disabled while the current character has a command targeting this element,
        // and enabled again on every other frame.
        if (AdventureLogicUtils.Self.currentCharacterElement.commandManager.HasCommandWithTarget(logicElementID))
        {
            _avoidScript.Disable();
        }
        else
        {
            _avoidScript.Enable();

        }
    }
}
