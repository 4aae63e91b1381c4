/*
 * Runs a book screen with chapters picked by bookmark planes: a subgoal list written as text on
 * the book's first spread, narrative pages you can flip and read aloud, and an optional bookmark
 * that starts a minigame. Initialize builds the BookFlip, adds the bookmark handlers, marks pages
 * whose logic elements are OFF as empty, then opens the subgoal chapter. Each Update keeps the
 * book paused between flips, and adds or removes the turn and page handlers depending on whether a
 * flip is running or the book is locked. With accessibility on, bookmarks and page clicks are
 * removed and every turn reads both visible pages aloud.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

public class AMCARC_INFO : InteractiveBackGround
{
    #region "variables"



    /// <summary>
    /// Built in Initialize and set to null in Destroy; Update logs and returns early while it is
    /// null.
    /// </summary>
    public BookFlip book;

    

    protected IAdventureElementView _turnPageLeftHandler;
    protected IAdventureElementView _turnPageRightHandler;

    protected IAdventureElementView _pageLeftHandler;
    protected IAdventureElementView _pageRightHandler;

    /// <summary>
    /// Chapter shown by the book, switched only by the bookmark handlers.
    /// </summary>
    private enum BOOKCHAPTER
    {
        SUBGOALS, NARRATIVEINFOS, MYBOOK
    }
    /// <summary>
    /// Static, so the value outlives this screen; Initialize resets it before calling hSegnalibro0,
    /// so that call's same-chapter guard lets it through.
    /// </summary>
    private static BOOKCHAPTER chapter;

    /// <summary>
    /// _segnalibro2 stays null unless the minigame entry element matches MINIGAMEBOOK_STATES_ACTIVE
    /// when Initialize runs.
    /// </summary>
    protected IAdventureElementView _segnalibro0, _segnalibro1, _segnalibro2;


    private static string CONTAINER_ELEMENT_ID = "NARRATIVE_CONTAINER";
    /// <summary>
    /// Prefix joined with a page index to build narrative element IDs; SetUpHiddenPages also strips
    /// it to get the index back.
    /// </summary>
    private static string ELEMENT_SUFFIX = "NARRATIVE_INFO_";
    private static string MINIGAMEBOOK_ENTRYPOINT_ID = "ITEM_AMCARC02_Libro";
    private static string MINIGAMEBOOK_ID_A = "MINIGAME_AMCARC02_SFI01";
    private static string MINIGAMEBOOK_ID_B = "MINIGAME_AMCARC02_SFI01B";
    /// <summary>
    /// State lists in the +STATE+ form that IsStates takes; the B list decides which minigame
    /// hSegnalibro2 starts.
    /// </summary>
    private static string MINIGAMEBOOK_STATES_ACTIVE = "+ACTIVE+ACTIVE1+SOLVED+SOLVED2+OFF+";
    private static string MINIGAMEBOOK_STATES_B = "+SOLVED2+OFF+";

   


    #endregion


    #region "core"
    public override void Initialize()
    {
        base.Initialize();
        // Page textures load from this resource folder, and the book is capped at 10 pages.
        book = BookFlip.Create(Vector3.zero, Vector3.one, "MiniGames/AMCARC02_SFI01/Textures/NarrativeInfos/");
        book.MaxPage = 10;
        book.Parent = this;
        _segnalibro0 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("_SEGNALIBRO_0", "OBSERVE", hSegnalibro0);
        _segnalibro1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("_SEGNALIBRO_1", "OBSERVE", hSegnalibro1);

        AdventureElementLogic logicEntryPoint = Adventure.current.logic.GetElementByID(MINIGAMEBOOK_ENTRYPOINT_ID);
        // With no entry element, or one outside the active states, there is no third bookmark
        // handler and its plane is hidden instead.
        if (logicEntryPoint != null && logicEntryPoint.IsStates(MINIGAMEBOOK_STATES_ACTIVE)){
            _segnalibro2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("_SEGNALIBRO_2", "OBSERVE", hSegnalibro2);
        }else{
            GameObject.Find("_PlaneSegnalibro2").renderer.enabled = false;
        }
        // Order matters: empty pages must be listed before the first turn, and chapter is set to
        // NARRATIVEINFOS so hSegnalibro0 does not return early and the screen opens on the
        // subgoals.
        SetUpHiddenPages();
        chapter = BOOKCHAPTER.NARRATIVEINFOS;
        hSegnalibro0(null);

        InitializeAccessibility();

        if (GUIGadget.IsSmall())
        {
            EvilGui.instance().destroyGui("MINIGAMEBORDER");
        }
    }

    /// <summary>
    /// Each narrative child in state OFF is turned into a page-side key for the book's empty list.
    /// Example: NARRATIVE_INFO_5 gives 5+2=7, 7/2=3, odd gives "b", so "3b" is added;
    /// NARRATIVE_INFO_4 gives 6, 3, even, so "3a". A child ID that does not end in a number makes
    /// int.Parse throw.
    /// </summary>
    private void SetUpHiddenPages()
    {
        AdventureElementLogic pageContainer = Adventure.current.logic.GetElementByID(CONTAINER_ELEMENT_ID);
        if (pageContainer == null) return;
        foreach (AdventureElementLogic child in pageContainer.childs)
        {
            if (child.IsState("OFF"))
            {
                int pageNumberId = int.Parse(child.Def.ID.Replace(ELEMENT_SUFFIX, string.Empty));
                pageNumberId += 2;
                int page = (int)Mathf.Floor(pageNumberId / 2);
                string append = pageNumberId%2==0 ? "a": "b";
                book.EmptyIndexList.Add(page+append);
            }
        }
        // Added on every call, whatever the children's states.
        book.EmptyIndexList.Add("-1b");
    }

    public override void Update()
    {
        base.Update();
        if (book == null) { Debug.Log("Book is null"); return; }
        book.Update();
        GameObject gomesso = Adventure.current.ui.inputManager.GetOver();

        // A book left in the default state is moved to paused each frame; OnTurnRight and
        // OnTurnLeft switch back to default just before a turn.
        if (book.StateManager.Current is BookState_Default)
        {
            book.StateManager.Change(new BookState_Paused(book));
        }

        // Handlers go away while a page flips or while the book is locked (the subgoal chapter),
        // and come back on the next frame they are allowed.
        if (book.StateManager.Current is BookState_PageFlipping || book.Locked)
        {

            DestroyPagesHandlers();
        }
        else
        {
            CreatePagesHandlers();
        }

        UpdateAccessibility();
    }

    /// <summary>
    /// Handlers are removed before the book is destroyed; the bookmark references are only cleared,
    /// not destroyed here.
    /// </summary>
    public override void Destroy()
    {
        DestroyPagesHandlers();
        book.Destroy();
        book = null;
        GameObject.Destroy(GameObject.Find("Book"));
        _segnalibro0 = _segnalibro1 = _segnalibro2 = null;
        base.Destroy();
    }
    #endregion


    #region "view handlers"

    public void CreatePagesHandlers()
    {
        if (_turnPageLeftHandler == null)
        {
            // The Pages_Right object is paired with hActionTurnLeft, which turns the book right,
            // and Pages_Left with the handler that turns it left.
            _turnPageLeftHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Right", "PULL", hActionTurnLeft);
        }
        if (_turnPageRightHandler == null)
        {
            _turnPageRightHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Left", "PULL", hActionTurnRight);



            // The page observe handlers are made only alongside the right turn handler and only
            // when accessibility is off, since in that mode pages are read automatically after
            // each turn.
            if (AdventureConfig.AccessibilityToggle == false)
            {
                _pageRightHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("_INFO_PageRight", "OBSERVE", hClickRightPage);
                _pageLeftHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("_INFO_PageLeft", "OBSERVE", hClickLeftPage);
            }
        }
    }

    public void DestroyPagesHandlers()
    {
        if (_turnPageLeftHandler != null)
        {
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageLeftHandler, false);
            _turnPageLeftHandler = null;
        }
        if (_turnPageRightHandler != null)
        {
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageRightHandler, false);
            _turnPageRightHandler = null;

            // The page observe handlers are removed inside this branch, so they share the lifetime
            // of the right turn handler.
            if (_pageRightHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_pageRightHandler, false);
            }
            _pageRightHandler = null;

            if (_pageLeftHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_pageLeftHandler, false);
            }
            _pageLeftHandler = null;
        }
    }

    public void hActionTurnLeft(ActionLogic action)
    {
        OnTurnRight();
    }

    public void hActionTurnRight(ActionLogic action)
    {
        OnTurnLeft();
    }

    /// <summary>
    /// Does nothing while the book is locked; from the paused state the book is switched to default
    /// first so the turn can run, and afterwards both visible pages are queued for reading when
    /// accessibility is on.
    /// </summary>
    public void OnTurnRight()
    {
        if (book.Locked) return;

        if (book.StateManager.Current is BookState_Paused)
        {
            book.StateManager.Change(new BookState_Default(book));
            ((BookState)book.StateManager.Current).TurnRight(false, true);
        }
        else
        {
            ((BookState)book.StateManager.Current).TurnRight(false, true);
        }
        ManageAccessibilityReader();
    }

    public void OnTurnLeft()
    {
        if (book.Locked) return;

        if (book.StateManager.Current is BookState_Paused)
        {
            book.StateManager.Change(new BookState_Default(book));
            ((BookState)book.StateManager.Current).TurnLeft(false, true);
        }
        else
        {
            ((BookState)book.StateManager.Current).TurnLeft(false, true);
        }
        ManageAccessibilityReader();
    }

    /// <summary>
    /// evento handler di HOBSERVE sulla pagina a dx
    /// </summary>
    public void hClickRightPage(ActionLogic action)
    {
        ReadRightPage(null);
    }

    /// <summary>
    /// evento handler di HOBSERVE sulla pagina a sx
    /// </summary>
    public void hClickLeftPage(ActionLogic action)
    {
        ReadLeftPage(null);
    }

    private void ReadRightPage(Adventure.GenericDelegateVOID endCallback)
    {
        if (book.Locked) return;
        // The right page of CurrentPage n reads narrative index (n-1)*2, and the left page reads
        // one less; for page 3 that is NARRATIVE_INFO_4 on the right and NARRATIVE_INFO_3 on the
        // left.
        ObservePage((book.CurrentPage - 1) * 2, endCallback);
    }

    private void ReadLeftPage(Adventure.GenericDelegateVOID endCallback)
    {
        if (book.Locked) return;
        ObservePage((book.CurrentPage - 1) * 2 - 1, endCallback);
    }

    /// <summary>
    /// The callback still runs when no element exists for the index, so a chained read goes on to
    /// the next page.
    /// </summary>
    private void ObservePage(int index, Adventure.GenericDelegateVOID endCallback = null)
    {

        string id = GetElementIDOfPage(index);
        AdventureElementLogic aeLogic = GetElementOfPage(index);

        if (aeLogic == null)
        {
            if (endCallback != null) endCallback();
            return;
        }

        if (!aeLogic.IsState("ON"))
        {
            Talk("2268", "2268", endCallback);
            return;
        }

        // The element ID is the text key; the audio for it is looked up in the current text
        // language.
        string txt = ResourcesManager.Self.GetAudioFromTextID(LanguageModes.GetTextLangID(), id);

        Talk(id, txt, endCallback);
    }

    private string GetElementIDOfPage(int index)
    {
        return ELEMENT_SUFFIX + index;
    }

    private AdventureElementLogic GetElementOfPage(int index)
    {
        Debug.Log("PI=" + index);
        return Adventure.current.logic.GetElementByID(GetElementIDOfPage(index));
    }

    #endregion


    #region "segnalibri"
    /// <summary>
    /// Opens the subgoal chapter: the page is set to -1 both before and after the forced turn, and
    /// the book is locked, so Update removes the turn handlers.
    /// </summary>
    public void hSegnalibro0(ActionLogic action)
    {
        if (chapter == BOOKCHAPTER.SUBGOALS) return;

        chapter = BOOKCHAPTER.SUBGOALS;
        MoveSegnalibri(0);
        book.SetCurrentPage("-1");
        book.StateManager.Change(new BookState_Default(book));
        ((BookState)book.StateManager.Current).TurnRight(false, true);
        book.SetCurrentPage("-1");
        book.Locked = true;

        // After one second the subgoals are drawn only if the book still exists and is still on
        // page -1, so switching chapter during the wait stops them from appearing.
        Easing.easeFloat(0, 1f, 1.0f, EasingType.Linear).setOnEasingProgressFloat((es, val) => { return; }).setOnEasingComplete(() =>
        {
            if (book != null && book.CurrentPage == -1)
            {
                ShowSubGoals();
            }
            return;
        });
        GameObject.Find("lHnd").renderer.enabled = false;
        GameObject.Find("rHnd").renderer.enabled = false;
    }
    /// <summary>
    /// Writes each ON subgoal from the logic container into PageTextContainer0, moving to
    /// PageTextContainer1 once the wrapped lines pass 14.
    /// </summary>
    public void ShowSubGoals()
    {
        book.SetCurrentPage("-1");
        string str = string.Empty;
        AdventureElementLogic ael = Adventure.current.logic.GetElementByID(EymerichGUISubGoalNotifier.SUBGOAL_CONTAINER_ELEMENT_ID);
        if (ael == null) return;
        GameObject currentPageContainer = GameObject.Find("PageTextContainer0");
        string langID = LanguageModes.currentDialogueText.GetLangID();


        int totalOffsetY = 0;
        int count = 0;
        bool isFirstPage = true;

        foreach (AdventureElementLogic child in ael.childs)
        {
            if (child.CurrentStateID != "ON") continue;
            str = ResourcesManager.Self.GetText(langID, child.Def.ID);
            // Wrap width is 35 characters, or 30 on small screens; the wrap helper's newline
            // counter then gives how many lines the goal took.
            int charsPerRow = 35;
            if (GUIGadget.IsSmall())
            {
                charsPerRow = 30;
            }
            str = CommonUtils.WordWrap(str, charsPerRow);
            int actualOffsetY = totalOffsetY;
            actualOffsetY += CommonUtils.lastWordWrapNewLineCounter;
            // Only one switch can happen, so text past the second container's space is not moved
            // again.
            if (actualOffsetY > 14 && isFirstPage)
            {
                currentPageContainer = GameObject.Find("PageTextContainer1");
                totalOffsetY = 0;
                isFirstPage = false;
                count = 0;
            }
            Debug.Log(actualOffsetY + " " + totalOffsetY + "  " + isFirstPage);
            AddSubGoalText(currentPageContainer, count, totalOffsetY, str);
            totalOffsetY = actualOffsetY;

            // For the first goal in a container, the offset restarts from that goal's own line
            // count; after a page switch this drops the lines counted on the first page.
            if (count == 0)
            {
                actualOffsetY = 0;
                totalOffsetY = CommonUtils.lastWordWrapNewLineCounter;
            }

            count++;
            AddSeparator(currentPageContainer, count, totalOffsetY);
            Debug.Log("OY --->" + totalOffsetY);



        }
        // count is greater than zero after any ON goal, so this placeholder appears only when no
        // subgoal is ON.
        if (count == 0)
        {
            AddSubGoalText(currentPageContainer, 0, 0, ResourcesManager.Self.GetText(langID, "SUBGOAL_EMPTY"));

        }

        GameObject.Find("PageTextTitle0").GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(langID, "MENU_Goal");
        GameObject.Find("PageTextTitle0").renderer.enabled = true;
    }


    /// <summary>
    /// Vertical place = -(offsetY*spanning) - spanning*count; with spanning 4, offsetY 2 and count
    /// 1 that gives -8-4 = -12.
    /// </summary>
    public void AddSubGoalText(GameObject pageContainer, int count, float offsetY, string str)
    {
        GameObject prefab = ResourcesManager.Self.GetGameObjectFromCustomPrefab("PageText");
        float spanning = 4;
        if (GUIGadget.IsSmall())
        {
            spanning = 4.5f;

        }
        prefab.GetComponent<TextMesh>().text = str;
        prefab.transform.parent = pageContainer.transform;
        prefab.transform.localPosition = new Vector3(0, -offsetY * spanning - (spanning * count), 0f);
        prefab.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Uses the same spacing formula as the text, shifted 1 unit up and 18 to the right; the
    /// negative z scale flips the separator's depth axis.
    /// </summary>
    public void AddSeparator(GameObject pageContainer, int count, float offsetY)
    {
        GameObject separator = ResourcesManager.Self.GetGameObjectFromCustomPrefab("SubGoalSeparator");
        float spanning = 4;
        if (GUIGadget.IsSmall())
        {
            spanning = 4.5f;
        }
        separator.transform.parent = pageContainer.transform;
        separator.transform.localPosition = new Vector3(18, -offsetY * spanning - (spanning * count) + 1, 0f);
        separator.transform.localScale = new Vector3(1f, 1f, -1f);
    }



    /// <summary>
    /// Unlocks the book, returns to page 0 with a forced turn, hides the subgoal title, clears both
    /// subgoal containers and shows lHnd and rHnd again.
    /// </summary>
    public void hSegnalibro1(ActionLogic action)
    {
        if (chapter == BOOKCHAPTER.NARRATIVEINFOS) return;

        chapter = BOOKCHAPTER.NARRATIVEINFOS;
        MoveSegnalibri(1);
        book.Locked = false;
        book.SetCurrentPage("0");
        book.StateManager.Change(new BookState_Default(book));

        ((BookState)book.StateManager.Current).TurnRight(false, true);

        GameObject.Find("PageTextTitle0").renderer.enabled = false;
        GameObject o = GameObject.Find("PageTextContainer0");

        foreach (Transform child in o.transform)
        {
            MonoBehaviour.Destroy(child.gameObject);
        }
        GameObject o2 = GameObject.Find("PageTextContainer1");
        foreach (Transform child in o2.transform)
        {
            MonoBehaviour.Destroy(child.gameObject);
        }
        GameObject.Find("lHnd").renderer.enabled = true;
        GameObject.Find("rHnd").renderer.enabled = true;
    }

    /// <summary>
    /// Starts minigame B when the entry element matches the B state list, otherwise A, by queuing a
    /// command on the current character.
    /// </summary>
    public void hSegnalibro2(ActionLogic action)
    {
        string miniGameSelectedId = MINIGAMEBOOK_ID_A;
        AdventureElementLogic ael = Adventure.current.logic.GetElementByID(MINIGAMEBOOK_ENTRYPOINT_ID);
        if (ael != null && ael.IsStates(MINIGAMEBOOK_STATES_B))
        {
            miniGameSelectedId = MINIGAMEBOOK_ID_B;
        }

        AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", miniGameSelectedId);
    }

    /// <summary>
    /// The chosen bookmark plane eases to x=163 and the rest to x=169 over one second; missing
    /// planes are skipped, and the null check inside the callback covers planes destroyed during
    /// the easing.
    /// </summary>
    private void MoveSegnalibri(int index)
    {
        GameObject[] planes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            planes[i] = GameObject.Find("_PlaneSegnalibro" + i);
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject plane = planes[i];
            if (plane == null) continue;
            if (i == index)
            {
                Easing.easeFloat(plane.transform.position.x, 163f, 1.0f, EasingType.InOutCubic).setOnEasingProgressFloat((es, val) =>
                {
                    if (plane != null)
                    {
                        plane.transform.position = new Vector3(val, plane.transform.position.y, plane.transform.position.z);
                    }
                });
            }
            else
            {
                Easing.easeFloat(plane.transform.position.x, 169f, 1.0f, EasingType.InOutCubic).setOnEasingProgressFloat((es, val) =>
                {
                    if (plane != null)
                    {
                        plane.transform.position = new Vector3(val, plane.transform.position.y, plane.transform.position.z);
                    }
                });
            }
        }
    }
    #endregion

    #region "ACCESSIBILITY"

    /// <summary>
    /// Plays the intro audio, opens the narrative chapter and removes the bookmarks and the page
    /// observe handlers.
    /// </summary>
    protected void InitializeAccessibility()
    {
        if (AdventureConfig.AccessibilityToggle == true)
        {
            AdventureAccessibility.PlayAudioTalkByDescriptiveID("audio_Info");
            hSegnalibro1(null);
            if (_segnalibro0 != null) MiniGamesUtils.DestroyActiveViewElementOnGameObject(_segnalibro0, true);
            if (_segnalibro1 != null) MiniGamesUtils.DestroyActiveViewElementOnGameObject(_segnalibro1, true);
            if (_segnalibro2 != null) MiniGamesUtils.DestroyActiveViewElementOnGameObject(_segnalibro2, true);
            if (_pageRightHandler != null) MiniGamesUtils.DestroyActiveViewElementOnGameObject(_pageRightHandler, true);
            if (_pageLeftHandler != null) MiniGamesUtils.DestroyActiveViewElementOnGameObject(_pageLeftHandler, true);


            // The help is marked as heard at once but plays after a 0.9 second delay, so each user
            // hears it automatically only once.
            if (AdventureLogicUtils.Self.currentUserElement.variables.GetString("AccessibilityHelpListened_info", "false") == "false")
            {
                Easing.easeFloat(0, 1f, 0.90f, EasingType.Linear).setOnEasingComplete(() =>
                {
                    PlayHelp();
                });
                AdventureLogicUtils.Self.currentUserElement.variables.SetString("AccessibilityHelpListened_info", "true");
            }
        }
    }

    protected void UpdateAccessibility()
    {
        // Runs whether or not accessibility is on: a three-finger touch leaves the screen, and
        // PlayHelp itself checks the toggle.
        if (Input.touches.Length == 3) Exit();
        if (AdventureAccessibility.OnKeyUp_0()) PlayHelp();
    }

    protected void ManageAccessibilityReader()
    {
        if (!AdventureConfig.AccessibilityToggle) return;

        // After a one second wait, the left page is read first and the right page starts from its
        // end callback.
        Easing.easeFloat(0, 1f, 1f, EasingType.Linear).setOnEasingComplete(() =>
        {
            ReadLeftPage(()=> { ReadRightPage(null); });
        });
    }

    protected void PlayHelp()
    {
        if (AdventureConfig.AccessibilityToggle == true)
        {
            SentenceReader.Self.PlaySentence("_guide_book_mobile");
        }
    }

    #endregion
}
