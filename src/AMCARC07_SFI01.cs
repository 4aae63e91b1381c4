/*
 * A family of library-shelf minigames. They load titles from XML, give each "w" child of the "books"
 * object a random title, and forward book clicks to the current state's OnBook; subclasses change only
 * the light name and first state, and AMCARC07_SFI03 adds a page-flipping book and a camera glide.
 * Their OnNextSolutionStep clicks a random book, then exits after an easing delay.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;

	
	/// <summary>
	/// Base library minigame. Initialize stores the light's start position, fills RandomTitleList
	/// and then starts the first state. Subclasses set the light name before base.Initialize and
	/// override StartFirstState.
	/// </summary>
	public class AMCARC07_SFI01 : InteractiveBackGround
    {

        /// <summary>
        /// The light's starting position, captured in Initialize and restored every ten seconds by
        /// Update.
        /// </summary>
        protected Vector3 _currentLightPos;
        /// <summary>
        /// Subclasses must set this before calling base.Initialize, because Initialize looks up the
        /// light by this name.
        /// </summary>
        protected string _currentLightName= "AMCARC07-SFI01_Light";
        /// <summary>
        /// Click handlers for the book children whose names have no "f"; built once by setupBooks
        /// and null until then.
        /// </summary>
        public List<IAdventureElementView> BooksIO;
        /// <summary>
        /// Counts helper steps; AMCARC07_SFI01_BaseState0 reads it and increments it.
        /// </summary>
        public int nSolutionTry = 0;
        protected float _timeToResetPositionOfLight;

        /// <summary>
        /// Indexed by the number after "wBook_", so book numbers must stay between 0 and 99.
        /// </summary>
        public  MiniGames.AMCARC07SFI01.BiblioBookDef[] RandomTitleList = new MiniGames.AMCARC07SFI01.BiblioBookDef[100];

        public override void Initialize()
        {
            base.Initialize();


            _currentLightPos = GameObject.Find(_currentLightName).transform.position;
            // Titles are loaded before the first state starts, so they already exist when any
            // state runs.
            LoadBookList();
            StartFirstState();
        }

        public virtual void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI01_State0(this));
        }



        public  override void Update()
        {
            base.Update();
            _timeToResetPositionOfLight += Time.deltaTime;
            // Every ten seconds the light is moved back to its start. For example, at 10.02 s it
            // is reset and the timer goes back to 0.
            if (_timeToResetPositionOfLight > 10f)
            {
                GameObject.Find(_currentLightName).transform.position = _currentLightPos;
                _timeToResetPositionOfLight = 0f;
            }
        }
        /// <summary>
        /// Builds the handlers only once; later calls return early because BooksIO is already set.
        /// Children whose name contains "f" are skipped, and every other child gets a TAKE handler
        /// that calls OnBook.
        /// </summary>
        public void setupBooks()
        {
            if (BooksIO != null)
                return;

            BooksIO = new List<IAdventureElementView>();

            GameObject books = GameObject.Find("books");
            for (int i = 0; i < books.transform.childCount; i++)
            {
                GameObject child = books.transform.GetChild(i).gameObject;
                if (child.name.Contains("f"))
                    continue;
                BooksIO.Add(MiniGamesUtils.CreateNewActiveViewElementOnGameObject(child.name, "TAKE", OnBook));
            }
        }
        public void disableBooks()
        {
        }

       
        /// <summary>
        /// Hides the renderer of every child of "books", including the "f" ones, but leaves their
        /// handlers in place.
        /// </summary>
        public void hideBooks()
        {
            GameObject books = GameObject.Find("books");
            for (int i = 0; i < books.transform.childCount; i++)
            {
                GameObject child = books.transform.GetChild(i).gameObject;
                child.renderer.enabled = false;
            }
        }

        /// <summary>
        /// Expects setupBooks to have run, since it iterates BooksIO; each handler is destroyed
        /// before the base teardown.
        /// </summary>
        public override void Destroy()
        {
            foreach (IAdventureElementView book in BooksIO)
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(book, true);
            base.Destroy();
        }

        /// <summary>
        /// Forwards the clicked element's ID to the current state, which must derive from
        /// AMCARC07_SFI01_BaseState for the cast to hold.
        /// </summary>
        public void OnBook(ActionLogic action)
        {
            ((MiniGames.AMCARC07SFI01.AMCARC07_SFI01_BaseState)(_stateManager.Current)).OnBook(action.parent.parentElement.Def.ID);
        }
         /// <summary>
         /// Loads the titles from the XML file and gives each "w" child a title picked with
         /// UnityEngine.Random.Range from the list. The title is keyed by the number after
         /// "wBook_", so wBook_12 fills RandomTitleList[12]. Picks are not removed, so two books
         /// can share a title.
         /// </summary>
         public void LoadBookList()
        {
            XMLLoader loader = new XMLLoader();
            MiniGames.AMCARC07SFI01.BiblioDef currentBiblio = loader.Load<MiniGames.AMCARC07SFI01.BiblioDef>("Assets/Resources/MiniGames/AMCARC07-SFI0X_books.xml");

            List<MiniGames.AMCARC07SFI01.BiblioBookDef> currenList = new List<MiniGames.AMCARC07SFI01.BiblioBookDef>(currentBiblio.BooksArray);
            GameObject booksW = GameObject.Find("books");
            int j = 0;
            for (int i = 0; i < booksW.transform.childCount; i++)
            {
                GameObject child = booksW.transform.GetChild(i).gameObject;
                if (child.name.Contains("w"))
                {
                    // The name must be "wBook_" followed by an integer; int.Parse throws for any
                    // other "w" name.
                    j = int.Parse(child.name.Replace("wBook_", string.Empty));
                    int o = UnityEngine.Random.Range(0, currenList.Count);
                    MiniGames.AMCARC07SFI01.BiblioBookDef currentBook = currenList[o];
                    UnityEngine.Debug.Log("---->" + j);
                    RandomTitleList[j] = currentBook;
                }
            }
           
        }

         /// <summary>
         /// For a "w" name, speaks the assigned title with the EMPTY dialog and returns it. For an
         /// "r" name, speaks the fixed line and returns its text. Any other name speaks nothing and
         /// returns an empty string. "w" is tested first, so a name containing both letters is
         /// treated as "w".
         /// </summary>
         public string GetPhraseByBookName(string bookName)
         {
             if (bookName.Contains("w"))
             {
                 int bookNumber = int.Parse(bookName.Replace("wBook_", string.Empty));
                 Talk(RandomTitleList[bookNumber].Title, "EMPTY");

                 return RandomTitleList[bookNumber].Title;
             }
             if (bookName.Contains("r"))
             {
                 Talk("1296", "AMCARC07-SFIX_diag01");

                 return "[AMCARC07-SFIX_diag01]//questo e' un libro 'rosso', ma non e' quello che cerco.";
             }
             return string.Empty;
         }

         /// <summary>
         /// Returns a shuffled copy by moving randomly picked items from inputList into a new list,
         /// so the caller's list ends up empty. For example, [a, b, c] with picks 1, 0, 0 gives [b,
         /// a, c].
         /// </summary>
         private List<E> MixList<E>(List<E> inputList)
         {

             List<E> listTemp = new List<E>();
             System.Random _random = new System.Random();
             int RandomNumber = 0;
             while (inputList.Count > 0)
             {
                 RandomNumber = _random.Next(0, inputList.Count);
                 listTemp.Add(inputList[RandomNumber]);
                 inputList.RemoveAt(RandomNumber);
             }
             return listTemp;
         }
    }
		

		/// <summary>
		/// Same library game with its own light and first state; the name is set before
		/// base.Initialize because the base looks up the light.
		/// </summary>
		public class AMCARC07_SFI02 : AMCARC07_SFI01
    {
        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI02_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI02_State0(this));
        }
    }	
	
	
	/// <summary>
	/// Library variant that can open a page-flipping book. OpenBook creates the book and removes
	/// the shelf handlers. Update then drives the book, pausing it while the pointer is over an
	/// adventure element or the view is in action navigation, and glides the camera toward a fixed
	/// pose.
	/// </summary>
	public class AMCARC07_SFI03 : AMCARC07_SFI01
    {


        /// <summary>
        /// Null until OpenBook runs; Update and Destroy check it before using it.
        /// </summary>
        public BookFlip book;
        private GameObject bookBackground;
        /// <summary>
        /// Handlers on Pages_Right and Pages_Left, created by CreatePagesHandlers and set back to
        /// null by DestroyPagesHandlers.
        /// </summary>
        protected IAdventureElementView _turnPageLeftHandler;
        protected IAdventureElementView _turnPageRightHandler;
        public BookFlip bookCopy;

        /// <summary>
        /// The pose the camera moves toward each frame while the book is open.
        /// </summary>
        protected Quaternion targetCameraRotationOnBook = Quaternion.Euler(new Vector3(1.218806f, 16.98772f, 5.324367f));
        protected Vector3 targetCameraPostionOnBook = new Vector3(-1.520792f, -3.550024f, -1.355539f);

        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI03_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI03_State0(this));
        }



        public override void Update()
        {
            base.Update();

            if (book != null)
            {
                book.Update();
                GameObject overObject = Adventure.current.ui.inputManager.GetOver();
                // Because && binds tighter than ||, this pauses when the pointer is over an object
                // with an AdventureElementViewBehaviour, or whenever the view is in its
                // actions-navigation state. Only a Default book is paused and only a Paused book
                // is resumed, so other book states are left alone.
                if (overObject != null && overObject.GetComponent<AdventureElementViewBehaviour>() != null || (((PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default)Adventure.current.view).StateManager.Current is PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_ActionsNavigation))
                {
                    if (book.StateManager.Current is BookState_Default)
                        book.StateManager.Change(new BookState_Paused(book));


                }
                else
                {
                    if (book.StateManager.Current is BookState_Paused)
                        book.StateManager.Change(new BookState_Default(book));
                }

                // A lerp factor of 2 × deltaTime closes about 3.3 percent of the remaining gap per
                // frame at 60 fps, so the camera approaches the pose smoothly without
                // overshooting.
                Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, targetCameraRotationOnBook, 2f * Time.deltaTime);
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, targetCameraPostionOnBook, 2f * Time.deltaTime); ;
            }
        }



        /// <summary>
        /// Loads the background prefab, creates the book and sets MaxPage to 5. It then destroys
        /// the shelf handlers and replaces BooksIO with an empty list, so Destroy no longer sees
        /// them.
        /// </summary>
        public void OpenBook()
        {
            bookBackground = GameObject.Instantiate(Resources.Load("MiniGames/AMCARC07_SFI03/AMCARC07_SFI05")) as GameObject;

            book = BookFlip.Create(new Vector3(-1.306502f, -3.400681f, 0.136294f), Vector3.one * 0.0046f, "MiniGames/AMCARC02_SFI01/Textures/Bookpages1/");
            book.Parent = this;
            book.MaxPage = 5;
            // Inside this loop only, the loop variable hides the book field.
            foreach (IAdventureElementView book in BooksIO)
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(book, true);
            BooksIO = new List<IAdventureElementView>();
        }

        public void ShowScrapBook()
        {
        }


        /// <summary>
        /// Tears down the open book and its background first, then the page handlers, then the
        /// shelf handlers in the base.
        /// </summary>
        public override void Destroy()
        {
            if (book != null)
            {
                book.Destroy();
                book = null;
                GameObject.Destroy(bookBackground);
                
            }
            DestroyPagesHandlers();
            base.Destroy();
        }

        /// <summary>
        /// Each handler is created only if it is missing, so repeated calls never create one twice.
        /// The bindings are crossed: Pages_Right calls hActionTurnLeft, which turns right.
        /// </summary>
        public void CreatePagesHandlers()
        {
            if (_turnPageLeftHandler == null)
            {
                _turnPageLeftHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Right", "GO", hActionTurnLeft);
            }
            if (_turnPageRightHandler == null)
            {
                _turnPageRightHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Left", "GO", hActionTurnRight);
            }
        }

        public void DestroyPagesHandlers()
        {
            if (_turnPageLeftHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageLeftHandler, true);
                _turnPageLeftHandler = null;
            }
            if (_turnPageRightHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageRightHandler, true);
                _turnPageRightHandler = null;
            }
        }

        /// <summary>
        /// Bound to Pages_Right, and despite its name it turns the page right.
        /// </summary>
        public void hActionTurnLeft(ActionLogic action)
        {
            OnTurnRight();
        }

        public void hActionTurnRight(ActionLogic action)
        {
            OnTurnLeft();
        }

        /// <summary>
        /// Requires an open book. A paused book is first switched to Default so an active state
        /// handles the turn; both branches then call TurnRight on the current state.
        /// </summary>
        public void OnTurnRight() 
        {
            if (book.StateManager.Current is BookState_Paused)
            {
                book.StateManager.Change(new BookState_Default(book));
                ((BookState)book.StateManager.Current).TurnRight(false, true);
            }
            else
            {
                ((BookState)book.StateManager.Current).TurnRight(false, true);
            }

        }

        /// <summary>
        /// Mirrors OnTurnRight: a paused book is resumed before TurnLeft is called on its current
        /// state.
        /// </summary>
        public void OnTurnLeft() 
        {
            if (book.StateManager.Current is BookState_Paused)
            {
                book.StateManager.Change(new BookState_Default(book));
                ((BookState)book.StateManager.Current).TurnLeft(false, true);
            }
            else
            {
                ((BookState)book.StateManager.Current).TurnLeft(false, true);
            }

        }
    }	
		
		
	/// <summary>
	/// Same library game with its own light and first state; the name is set before
	/// base.Initialize.
	/// </summary>
	public class AMCARC07_SFI04 : AMCARC07_SFI01
    {
        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI04_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI04_State0(this));
        }
    }
