/*
 * Scene where the camera drifts with the mouse inside clamped bounds and a poison animation starts
 * once the observed element enters the AVVELENANDO state. Initialize registers the observe element
 * with the view, saves the camera rotation and enters State0. Each frame, Update moves the camera,
 * then polls the element's state to turn on the drop particles and, once, start a timed fade-in of
 * the splash. State0's solution step drags the poison item onto the element if the character
 * carries it, and otherwise exits after a short delay. EmitterGemma emits particles for one second
 * once its gem becomes visible.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

using MiniGames.AMCARC10SFI01;
using UnityEngine;

public class AMCARC05_SFI02 : InteractiveBackGround
{
    public IAdventureElementView _baphometIO;
    protected Vector3 _camTargetPosition = new Vector3(0.01619055f, 0.1519394f, 0.07564203f);
    protected Vector3 _camOriginalPosition = new Vector3(0.02620277f, 0.02620277f, 0.0926566f);
    protected Vector3 _camOriginalRotation;

    /// <summary>
    /// Makes sure the splash animation starts only on the first frame the element is poisoned. It
    /// is never cleared.
    /// </summary>
    protected bool animationFlag = false;

    public AMCARC05_SFI02()
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        _baphometIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_BaphometOnPanni", "OBSERVE", OnBaphometObserve );
        Adventure.current.view.AddElement(_baphometIO);

        _camOriginalRotation = Camera.main.transform.rotation.eulerAngles;
        _stateManager.Change(new AMCARC05_SFI02_State0(this));

    }

    public override void Update()
    {
        base.Update();
        // The cursor offset is applied along this unit direction from the original position toward
        // the target position.
        Vector3 offsetDirection = (_camTargetPosition - _camOriginalPosition).normalized;
        // y is the cursor's distance from the top edge and x its distance from the right edge,
        // each as a fraction of the screen from 0 to 1. At the screen centre both are 0.5.
        float y = (Screen.height - Input.mousePosition.y) / Screen.height;
        float x = (Screen.width - Input.mousePosition.x) / Screen.width;
        // The goal point moves back along the offset direction by up to 0.01 and toward +x by up
        // to 0.01, because subtracting Vector3.left adds to x. Lerp with 4 * deltaTime eases the
        // camera toward that goal. For example, with the cursor at the top right, x = y = 0 and
        // the goal is the target position itself.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, _camTargetPosition - offsetDirection * y / 100 - Vector3.left * x / 100, 4 * Time.deltaTime);
        // Clamping after the lerp keeps x and y within fixed bounds whatever the lerp gives. z is
        // left as lerped.
        Camera.main.transform.position = new Vector3(Mathf.Clamp(Camera.main.transform.position.x, -0.009543203f, 0.02945537f), Mathf.Clamp(Camera.main.transform.position.y, 0, 0.164f), Camera.main.transform.position.z);

        // The element's state is polled every frame, and this branch runs on every frame while the
        // state holds.
        if (Adventure.current.logic.GetElementByID("ITEM_BaphometOnPanni").IsState("AVVELENANDO"))
        {
            GameObject dropsparticles = GameObject.Find("Drops");
            if (dropsparticles != null)
        {
                    // Emission is only ever switched on, and only when it is off. Nothing in this
                    // scene switches it back off.
                    if (!dropsparticles.GetComponent<ParticleSystem>().enableEmission)
                    {
                        dropsparticles.GetComponent<ParticleSystem>().enableEmission = true;
        }
            }
   
            if (!animationFlag)
            {
                // A 1 s linear ease acts as a delay. After it, a 0.4 s InCubic ease raises the
                // splash tint alpha from 0 to 0.4. The splash is looked up on each step and
                // skipped when absent.
                Easing.easeFloat(0, 1f, 1f, EasingType.Linear).setOnEasingComplete(() =>
                {
                    Easing.easeFloat(0, 0.4f, 0.4f, EasingType.InCubic).setOnEasingProgressFloat((es, val) => 
                    {
                        GameObject dropsplash = GameObject.Find("DropSplash");

                        if (dropsplash != null)
                        {
                            dropsplash.renderer.material.SetColor("_TintColor", new Color(1, 1, 1, val));
                        }
                    });
                });

                // Set right after the tweens start, so later frames do not start them again.
                animationFlag = true;
            }
        }
    }

    public void OnBaphometObserve(ActionLogic action)
    {

    }

}





#region States
namespace MiniGames.AMCARC10SFI01
{
    /// <summary>
    /// Same pattern as the SFI01 base: it stores the owning scene and accumulates elapsed seconds
    /// in _time.
    /// </summary>
    public class AMCARC05_SFI02_BaseState : MiniGameState
    {
        protected AMCARC05_SFI02 _parent = null;
        protected float _time = 0;

        public AMCARC05_SFI02_BaseState(AMCARC05_SFI02 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }
    }

    public class AMCARC05_SFI02_State0 : AMCARC05_SFI02_BaseState
    {
        public AMCARC05_SFI02_State0(AMCARC05_SFI02 parent_)
            : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();

            // Branches on the current character's inventory. With ITEM_Veleno, it drags that item
            // onto the element and moves to State1 at once. Without it, a 0.75 s linear ease acts
            // as a delay before the scene exits.
            if (AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Veleno"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Veleno", "ITEM_BaphometOnPanni");
                _stateManager.Change(new AMCARC05_SFI02_State1(_parent));
            }
            else
            {
                Easing.easeFloat(0, 1f, 0.75f, EasingType.Linear).setOnEasingComplete(() =>
                {
                    _parent.Exit();
                });
            }
        }
    }

    public class AMCARC05_SFI02_State1 : AMCARC05_SFI02_BaseState
    {
        public AMCARC05_SFI02_State1(AMCARC05_SFI02 parent_)
            : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
        }
    }
}
#endregion

#region Gemme Special Effects
//Questa classe imposta gli emitter di particelle per la singola gemma.

public class EmitterGemma : MonoBehaviour
{
    /// <summary>
    /// Holds Time.time from when emission started, used for the 1 s emission window.
    /// </summary>
    private float timer;

    public bool isStarted = false;
    /// <summary>
    /// Must be assigned before Update runs, because its renderer is read every frame until emission
    /// starts.
    /// </summary>
    public GameObject gemma;

    private void Start()
    {
        timer = Time.time;
    }

    private void Update()
    {
        // Waits until the gem's renderer is enabled, then starts emitting and records the time.
        // isStarted never goes back to false, so this happens once per component.
        if (!isStarted)
        {
            if (gemma.renderer.enabled)
            {
                timer = Time.time;
                gameObject.particleEmitter.emit = true;
                isStarted = true;
            }
        }
        else
        {
            // Once more than one second has passed, emission is switched off, and it keeps being
            // set to false on later frames.
            if (Time.time - timer > 1)
            {
                gameObject.particleEmitter.emit = false;
            }
        }
    }
}

#endregion
