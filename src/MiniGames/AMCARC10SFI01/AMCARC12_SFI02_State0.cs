/*
 * Runs the AMCARC12_SFI02 state. Update pans the main camera toward the pointer and shifts
 * "ambiente_back" by half the camera's movement, while OcchioDx and OcchioSx flash on a random
 * timer. OnGhianda_Observe starts dialogue 1420 and sets _end, after which a left click calls
 * Success. In accessibility mode, Success also comes when that dialogue ends.
 */
using PelveTec.AdventureEngine;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC12_SFI02_State0 : AMCARC12_SFI02_BaseState
    {
        private float _timer;
        private System.Random rand;
        private GameObject _sfondo;

        private Vector3 _cameraStartPos;   // Posizione di partenza della telecamera

        private bool OnNextSolutionFlag = false;
        private bool _end;

        public AMCARC12_SFI02_State0(AMCARC12_SFI02 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            rand = new System.Random();
            // The first interval is 2 to 4 whole seconds; later ones in Update use Next(2, 7),
            // giving 2 to 6.
            _timer = Time.time + rand.Next(2, 5);

            _sfondo = GameObject.Find("ambiente_back");
            _cameraStartPos = Camera.mainCamera.transform.position;
        }

        public override void Update()
        {
            base.Update();
            if (_end && Input.GetMouseButtonDown(0)) _parent.Success();

            if (Time.time > _timer)
            {
                SbattiPalpebra();
                _timer = Time.time + rand.Next(2, 7);
            }

            // Pointer offset from screen centre, divided by 1000. At x 1060 on a 1920-wide screen,
            // relPos.x is 0.1, so the target sits 0.1 right of the camera before clamping.
            Vector2 relPos = new Vector2((Input.mousePosition.x - (Screen.width / 2)), (Input.mousePosition.y - (Screen.height / 2))) / 1000;
            Vector3 tPos = new Vector3(Camera.main.transform.position.x + relPos.x, Camera.main.transform.position.y + relPos.y, Camera.main.transform.position.z);

            tPos.x = Mathf.Clamp(tPos.x, -0.275f, 0.275f);
            tPos.y = Mathf.Clamp(tPos.y, 0.95f, 1.05f);

            // Closes half the gap per second: at 60 fps that is about 0.8% of the gap per frame,
            // so the camera trails the pointer inside the clamp ranges.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, tPos, (0.5f) * Time.deltaTime);

            //Move the sky based off the CENTER of the screen 
            //relative to the mouse
            _sfondo.transform.position += (((Vector3)Camera.mainCamera.transform.position -
                                 _cameraStartPos) / 2.0f);

            //Update the start pos for the next time you call it (for the cameras next position)
            _cameraStartPos = Camera.mainCamera.transform.position;

        }

        public void SbattiPalpebra()
        {
            GameObject.Find("OcchioDx").renderer.enabled = true;
            GameObject.Find("OcchioSx").renderer.enabled = true;
            // Renderers stay on until 0.1 s, off until 0.2 s, on until 0.3 s, then off, giving two
            // flashes.
            new AutomationTimer(0.1f).SetOnEnd(() => { ApriPalpebra(false); });
            new AutomationTimer(0.2f).SetOnEnd(() => { ApriPalpebra(true); });
            new AutomationTimer(0.3f).SetOnEnd(() => { ApriPalpebra(false); });

        }
        public void ApriPalpebra(bool apri)
        {
            GameObject.Find("OcchioDx").renderer.enabled = apri;
            GameObject.Find("OcchioSx").renderer.enabled = apri;

        }

        public override void OnGhianda_Observe(ActionLogic action)
        {
            _parent.Talk("1420",
                "1420", () => { if (AdventureConfig.AccessibilityToggle) { _parent.Success(); }  });
            _end = true;
        }
        public override void OnNextSolutionStep() {
            base.OnNextSolutionStep();
            if (AdventureConfig.AccessibilityToggle) {
                // With AccessibilityToggle on, only the first step observes; otherwise every step
                // calls OnGhianda_Observe again.
                if (!OnNextSolutionFlag) {
                    OnGhianda_Observe(null);
                    OnNextSolutionFlag = true;
                }
            }
            else{
                OnGhianda_Observe(null);
            }
        }
        
    }
}
