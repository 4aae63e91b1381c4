/*
 * Defines states for a book-shelf puzzle driven by AMCARC07_SFI01. Each State0 variant calls
 * setupBooks, turns the camera with the mouse inside clamped angles, and on OnBook switches to a
 * state for the clicked book. BaseState1 animates one book out and back on a timer, asks the
 * parent for that book's phrase, and leaves camera moves and the return to subclasses. In SFI03,
 * the book named rBook_9 leads to a separate state. PreEnd reports success, frames a fixed camera
 * pose, shows four narration pages advanced by clicks, and hands over to End, which exits after
 * six seconds.
 */
using UnityEngine;


using PelveTec.States;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC07SFI01
{
    /// <summary>
    /// Book animation: phase one from 0 to 1.5 s pulls the book out and tilts it, phase two eases
    /// it back and talks, and from 4.5 s on it asks to return.
    /// </summary>
    public class AMCARC07_SFI01_BaseState1 : AMCARC07_SFI01_BaseState
    {
        protected string _bookName;
        protected GameObject _bookGameObjectRef;

        protected Vector3 _bookOriginalPosition;
        protected Quaternion _bookOriginalRotation;

        /// <summary>
        /// Starts at zero with each new state instance and sums deltaTime; the 1.5 s and 4.5 s
        /// thresholds read it.
        /// </summary>
        protected float _animationTime;

        /// <summary>
        /// Keeps GetPhraseByBookName to one call per state instance, even though Talk runs every
        /// frame of phase two.
        /// </summary>
        protected bool talkFlag = false;

        /// <summary>
        /// Default pull-out offset, which Update can replace with a forward offset depending on the
        /// book's original yaw.
        /// </summary>
        protected Vector3 delta = Vector3.left * 0.3f;

        public AMCARC07_SFI01_BaseState1(AMCARC07_SFI01 parent_,string bookName) : base(parent_)
        {
            _bookName = bookName;
        }

        public override void Initialize()
        {
            base.Initialize();
            // _bookName must match a scene object name; its local pose is saved so phase two can
            // return to it.
            _bookGameObjectRef = GameObject.Find( _bookName );
            _bookOriginalPosition = _bookGameObjectRef.transform.localPosition;
            _bookOriginalRotation = _bookGameObjectRef.transform.localRotation;

            _parent.disableBooks();

        }

        public override void Update()
        {
            base.Update();

            _animationTime += Time.deltaTime;

            // eulerAngles.y lies in [0, 360), so the offset becomes forward only for 5 < y < 350;
            // for example, y = 90 pulls forward, while y = 2 or y = 355 keeps the left offset.
            if (_bookOriginalRotation.eulerAngles.y != 0)
            {
                if (_bookOriginalRotation.eulerAngles.y < 350.0f)
                {
                    if (_bookOriginalRotation.eulerAngles.y > 5.0f)
                    {
                        delta = Vector3.forward * 0.3f;
                    }
                }
            }

            if(_animationTime<1.5f)
            {
                _bookGameObjectRef.transform.localPosition = Vector3.Lerp(_bookGameObjectRef.transform.localPosition, _bookOriginalPosition+delta, 5.0f * Time.deltaTime);
                // The tilt target adds 20 degrees on the original z; both lerps use the factor 5 *
                // deltaTime, so the motion eases out.
                _bookGameObjectRef.transform.localRotation = Quaternion.Lerp(_bookGameObjectRef.transform.localRotation, Quaternion.Euler(_bookOriginalRotation.eulerAngles.x, _bookOriginalRotation.eulerAngles.y, _bookOriginalRotation.eulerAngles.z + 20.0f), 5.0f * Time.deltaTime);
                UpdateCamera(0);
            }
            else
            {
                Talk();
                _bookGameObjectRef.transform.localPosition = Vector3.Lerp(_bookGameObjectRef.transform.localPosition, _bookOriginalPosition, 10.0f * Time.deltaTime);
                _bookGameObjectRef.transform.localRotation = Quaternion.Lerp(_bookGameObjectRef.transform.localRotation, _bookOriginalRotation, 10.0f * Time.deltaTime);
                UpdateCamera(1);
                // Past 4.5 s this runs every frame until the state changes, so an override of
                // BackToStandardState must switch state.
                if(_animationTime>4.5f)
                {
                    BackToStandardState();
                }
            }



        }


        protected virtual void Talk()
        {
            if (talkFlag)
                return;

            talkFlag = true;
            _parent.GetPhraseByBookName( _bookName );
        }

        /// <summary>
        /// Empty hook; mode 0 is passed during pull-out and mode 1 during return.
        /// </summary>
        protected virtual void UpdateCamera( int mode )
        {

        }

        protected virtual void BackToStandardState()
        {

        }


    }

    public class AMCARC07_SFI01_State0 : AMCARC07_SFI01_BaseState0
    {
        protected Vector2 _lastMousePos;
        protected Quaternion _cameraOriginalRotation;

        public AMCARC07_SFI01_State0(AMCARC07_SFI01 parent_) : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupBooks();
            _lastMousePos = Input.mousePosition;
        }

        public override void Update()
        {
            base.Update();


            // Frame mouse delta divided by 5; moving the mouse 10 px right gives d.x = -2 and adds
            // 2 degrees of yaw, with pitch clamped to 0..5 and yaw to 114..140.
            Vector2 d = (_lastMousePos - (Vector2)Input.mousePosition) / 5.0f;

            Camera.main.transform.rotation = Quaternion.Euler(Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.x + d.y, 0.0f, 5.0f), Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.y - d.x, 114.0f, 140.0f), Camera.main.transform.rotation.eulerAngles.z);

            _lastMousePos = Input.mousePosition;
        }

        public override void OnBook( string bookGameObjectName )
        {
            _stateManager.Change( new AMCARC07_SFI01_State1( _parent, bookGameObjectName ) );
        }







    }
    
    
    
    
    public class AMCARC07_SFI02_State0 : AMCARC07_SFI01_BaseState0
    {
        protected Vector2 _lastMousePos;
        protected Quaternion _cameraOriginalRotation;
        protected Vector3 _cameraOriginalPosition;

        public AMCARC07_SFI02_State0(AMCARC07_SFI01 parent_) : base(parent_)
        {
            
        }
        
        public override void Initialize()
        {
            base.Initialize();
            _parent.setupBooks();
            _lastMousePos = Input.mousePosition;
            _cameraOriginalRotation = Camera.main.transform.rotation;
            _cameraOriginalPosition = Camera.main.transform.position;
        }
        
        public override void Update()
        {
            base.Update();
            

            // Divided by 10; a 10 px move left gives d.x = 1, turning yaw by -1 inside 46..64 and
            // shifting x by -0.02, which has no limit.
            Vector2 d = ( _lastMousePos - (Vector2)Input.mousePosition ) / 10.0f;

            Camera.main.transform.rotation = Quaternion.Euler( Camera.main.transform.rotation.eulerAngles.x, Mathf.Clamp( Camera.main.transform.rotation.eulerAngles.y - d.x, 46.0f, 64.0f ), Camera.main.transform.rotation.eulerAngles.z );
            Camera.main.transform.position = new Vector3( Camera.main.transform.position.x - d.x / 50.0f, Camera.main.transform.position.y, Camera.main.transform.position.z );

            _lastMousePos = Input.mousePosition;
        }

        public override void OnBook( string bookGameObjectName )
        {
            _stateManager.Change( new AMCARC07_SFI02_State1( _parent, bookGameObjectName ) );
        }

    



    }


    public class AMCARC07_SFI03_State0 : AMCARC07_SFI01_BaseState0
    {
        protected Vector2 _lastMousePos;

        protected Vector3 _originalCameraPosition;
        protected float _originalYaw;


        /// <summary>
        /// Only this book leads to AMCARC07_SFI03_StateBook; all others go to
        /// AMCARC07_SFI03_State1.
        /// </summary>
        protected string _nameOfRightBook = "rBook_9";

        public AMCARC07_SFI03_State0(AMCARC07_SFI01 parent_) : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupBooks();
            _lastMousePos = Input.mousePosition;

            _originalCameraPosition = Camera.main.transform.position;
            _originalYaw = Camera.main.transform.rotation.eulerAngles.y;

        }

        public override void Update()
        {
            base.Update();

            // Measured from screen centre rather than from the last frame, so holding the mouse
            // off-centre keeps turning. With width 800 and x = 200, d = 1 per frame.
            float d = (Screen.width / 2 - Input.mousePosition.x) / 200.0f;

            
            Camera.main.transform.rotation = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.y + d, 100.0f, 113.0f), Camera.main.transform.rotation.eulerAngles.z);            
            // z is set from the stored original plus the current d each frame, so it follows the
            // mouse offset directly instead of accumulating.
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Mathf.Clamp( _originalCameraPosition.z + d, 0.5127017f, 4.901329f));




            _lastMousePos = Input.mousePosition;

        }

        public override void OnBook( string bookGameObjectName )
        {
            if (bookGameObjectName == _nameOfRightBook)
            {
                _stateManager.Change(new AMCARC07_SFI03_StateBook(_parent, bookGameObjectName));
            }
            else
            {
                _stateManager.Change(new AMCARC07_SFI03_State1(_parent, bookGameObjectName));
            }
        }

        protected override void OnNextSolutionStepFinally()
        {
            // Triggers action 0 of the view whose object is named _nameOfRightBook; the cast means
            // every entry of BooksIO must be an AdventureElementViewBehaviour.
            foreach (IAdventureElementView bookIO in _parent.BooksIO)
            {
                GameObject go = (bookIO as AdventureElementViewBehaviour).gameObject;
                if (go.name == _nameOfRightBook)
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(bookIO, 0);
                }
            }
        }





    }


    public class AMCARC07_SFI03_PreEnd : AMCARC07_SFI01_BaseState
    {
        protected BlurEffect blurFx;
        protected bool _flag;
        /// <summary>
        /// Index of the next narration page; it also offsets the text ID, so page 2 uses "1447".
        /// </summary>
        private int _narrID;
        private float _waitClick;

        protected Vector3 _targetPos = new Vector3(-1.165339f, -3.370973f, -1.920076f);
        protected Quaternion _targetRot = Quaternion.Euler(1.218807f, 3.412289f, 5.324367f);

        public AMCARC07_SFI03_PreEnd(AMCARC07_SFI01 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // Success is reported on entry, and exiting is left to the End state.
            _parent.SuccessWithoutExit();

        }

        public override void Update()
        {

            base.Update();

            Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, _targetRot, 5.0f * Time.deltaTime);
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, _targetPos, 5.0f * Time.deltaTime);

            // Each frame moves fov one tenth of the way to 34, e.g. 60 becomes 57.4; unlike the
            // lerps above, this step ignores deltaTime.
            Camera.main.fov -= (Camera.main.fov - 34.0f) / 10.0f;

            if (_time > 2.0f)
            {

                // Page 0 appears on its own once the inherited _time passes 2.
                if (!_flag)
                {
                    StartNarration();
                }
                _flag = true;

                // Each later page needs a mouse release after at least 2 s of waiting. After page
                // 3 sets _narrID to 4, the next frame switches to End without a click.
                if (_narrID < 4)
                {
                    _waitClick += Time.deltaTime;

                    if (_waitClick > 2.0f)
                    {
                        if (Input.GetMouseButtonUp(0))
                        {
                            StartNarration();
                            _waitClick = 0.0f;
                        }
                    }

                }
                else
                {
                    _stateManager.Change(new AMCARC07_SFI03_End(_parent));
                }
            }
        }

        private void StartNarration()
        {
            AdventureView_Default av = Adventure.current.view as AdventureView_Default;

            int textID = 1445 + _narrID;
            Debug.Log("ZOOMIN-a");
            // Item name and text ID both come from _narrID; the ID is passed as a string for both
            // text arguments.
            av.ZoomOnGenericItem("narrpage" + _narrID, AdventureLogicUtils.Self.currentCharacterElement, "" + textID, "" + textID, false);
            av.ChangeState<AdventureView_Default_State_MiniGame>();
            _narrID++;
        }

    }




    public class AMCARC07_SFI03_End : AMCARC07_SFI01_BaseState
    {
        protected bool _flag;

        public AMCARC07_SFI03_End(AMCARC07_SFI01 parent_)
            : base(parent_)
        {
        }

        public override void Update()
        {
            base.Update();

            if (_time > 6.0f)
            {
                // _flag limits Exit to one call even though Update keeps running past 6.
                if (!_flag)
                    _parent.Exit();
                _flag = true;
            }
        }


    }




    public class AMCARC07_SFI04_State0 : AMCARC07_SFI01_BaseState0
    {
        protected Vector2 _lastMousePos;

        public AMCARC07_SFI04_State0(AMCARC07_SFI01 parent_) : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupBooks();
            _lastMousePos = Input.mousePosition;
            
        }

        public override void Update()
        {
            base.Update();

            // Divided by 40 for slow turning; only yaw changes, clamped to 160..174.
            Vector2 d = (_lastMousePos - (Vector2)Input.mousePosition) / 40.0f;

            Camera.main.transform.rotation = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.y - d.x, 160.0f, 174.0f), Camera.main.transform.rotation.eulerAngles.z);

            _lastMousePos = Input.mousePosition;
        }

        public override void OnBook(string bookGameObjectName)
        {
            _stateManager.Change(new AMCARC07_SFI04_State1(_parent, bookGameObjectName));
        }







    }
}
