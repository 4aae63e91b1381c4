/*
 * Final step of the SFI04 puzzle: a drag-and-drop of the wooden structure onto its goal. Pressing
 * the structure starts a drag, and each frame Update moves its marker to the mouse. A mouse click
 * while the ray from a fixed origin hits the goal object snaps the marker onto the goal, plays a
 * sound, and calls Success after a dialogue. Initialize swaps the active colliders so the
 * structure can be pressed. OnNextSolutionStep gives the same ending without dragging.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State10 : AMCARC04_SFI04_BaseState
    {
        /// <summary>
        /// Set by OnBottoneClick. While it is true, Update moves the marker and checks for a drop.
        /// It is cleared only by a drop on the goal or by the solution step.
        /// </summary>
        bool isDraggin = false;
        private GameObject _strutturaLegnoPos;
        private GameObject _strutturaLegnoGoal;

        private Vector3 _strutturaLegnoStartPos;

        public AMCARC04_SFI04_State10(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State10");
            base.Initialize();

            // The previous step's band loses its collider and the structure gains one, so the
            // PRESS action lands on the structure.
            GameObject.Find("DoppiaFasc").collider.enabled = false;
            GameObject.Find("StrutturaL").collider.enabled = true;
            
            // Create Active ViewElements
            _parent.AMCARC04_SFI04_strutturaLegno = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("StrutturaL", "PRESS", _parent.OnBottoneClick);

            _strutturaLegnoPos = GameObject.Find("StrutturaLPos");
            _strutturaLegnoStartPos = _strutturaLegnoPos.transform.position;
            _strutturaLegnoGoal = GameObject.Find("StrutturaLGoal");
        }

        public override void Update()
        {
            base.Update();

            if (isDraggin)
            {
                Vector3 move = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                // The fixed depth keeps the dragged marker in one plane whatever depth the
                // screen-to-world conversion returns.
                move.z = -0.7f;

                _strutturaLegnoPos.transform.position = move;

                RaycastHit _hit;
                // The ray starts at a fixed point at z = -10 and aims at the mouse projected to
                // depth 21. Its hit decides whether the drop lands on the goal object.
                Physics.Raycast(new Vector3(0, 0, -10), Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 21)) - new Vector3(0, 0, -10), out _hit);
                Drawing.DrawRay(new Vector3(0, 0, -10), Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 21)), new Color());

                // Both a press and a release count as a drop attempt. On a miss the drag keeps
                // running, so the player can try again.
                if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
                {
                    if (_hit.collider != null && _hit.collider.gameObject == _strutturaLegnoGoal)
                    {
                        isDraggin = false;

                        // Snapping to the goal's exact position removes any offset between the
                        // cursor and the goal.
                        _strutturaLegnoPos.transform.position = _strutturaLegnoGoal.transform.position;
                        _parent.PlaySound("Complete", "AMCARC04_SFI02");
                        _parent.Talk("1886", "1886", () => 
                        { 
                            _parent.Success(); 
                        });
                    }
                }
            }
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            if (action.parent.parentElement == _parent.AMCARC04_SFI04_strutturaLegno.logic)
            {
                Debug.Log("Start Drag");
                isDraggin = true;
               // The structure's collider is turned off for the drag, so it no longer takes
               // presses or raycast hits.
               GameObject.Find("StrutturaL").collider.enabled = false;

               // Removing the element keeps the press from starting the drag a second time.
               MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_strutturaLegno);
            }
        }

        /// <summary>
        /// Skips the drag and applies the same ending as a successful drop: snap, sound, dialogue,
        /// then Success.
        /// </summary>
        public override void OnNextSolutionStep()
        {
            isDraggin = false;
            _strutturaLegnoPos.transform.position = _strutturaLegnoGoal.transform.position;
            _parent.PlaySound("Complete", "AMCARC04_SFI02");
            _parent.Talk("1886", "1886", () =>
            {
                _parent.Success();
            });
        }
    }
}
