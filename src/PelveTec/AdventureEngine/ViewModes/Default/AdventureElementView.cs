/*
 * Base view for a logic element. It holds the element's logic, a parent and child tree of views,
 * the scene GameObject and its interaction points. Initialize subscribes to the logic's lifecycle
 * events and registers the view with the adventure view. Destroy destroys the children, detaches
 * from the parent, and undoes both, so every Initialize needs a matching Destroy. SetPositon and
 * SetRotation move the object and write the same values back into the logic variables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureElementView : IAdventureElementView
    {
        protected AdventureElementLogic _logic;
        public AdventureElementLogic logic { get { return this._logic; } set { this._logic = value; } }

        protected AdventureElementView _parent;
        public AdventureElementView parent { get { return this._parent; } }

        /// <summary>
        /// A view appears in at most one parent's list, because AddChild detaches it from its old
        /// parent first.
        /// </summary>
        protected List<AdventureElementView> _childs = new List<AdventureElementView>();

		protected string prefabName;

		public GameObject gameObject { get; set; }
		public GameObject mainInteractionPoint;
		public GameObject interactionPointGO;

        public virtual void Initialize()
        {
            // logic must be assigned before Initialize is called.
            if (_logic == null)
            {
                Debug.LogError("set logic first!");
            }

            this._logic.OnCreate += this.hLogicCreate;
            this._logic.OnDestroy += this.hLogicDestroy;
            this._logic.OnChildsChange += this.hLogicChildsChange;
            this._logic.OnParentChange += this.hLogicParentChange;
            this._logic.OnStateChange += this.hLogicState;
            Adventure.current.view.AddElement(this);

        }

        public virtual void Update()
        { }

        public virtual void Destroy()
        {
            // Children go first; each child's Destroy removes itself from this list.
            this.DestroyChilds();
            if (this.parent != null)
            {
                this.parent.RemoveChild(this); 
            }

            this._parent = null;

            this._logic.OnCreate -= this.hLogicCreate;
            this._logic.OnDestroy -= this.hLogicDestroy;
            this._logic.OnChildsChange -= this.hLogicChildsChange;
            this._logic.OnParentChange -= this.hLogicParentChange;
            this._logic.OnStateChange -= this.hLogicState;
            Adventure.current.view.RemoveElement(this);

        }

        /// <summary>
        /// A view already registered under a child's ID is destroyed and rebuilt, so calling this
        /// twice does not leave duplicates. Children for which no view can be created are skipped.
        /// </summary>
        public virtual void CreateChildsView()
        {
            AdventureView_Default defView = (AdventureView_Default)Adventure.current.view;			
			
			foreach(AdventureElementLogic logicEl in this.logic.childs)
            {
				if(Adventure.current.view.GetElementByID(logicEl.Def.ID) != null) {
					Adventure.current.view.GetElementByID(logicEl.Def.ID).Destroy();
				}
				
				AdventureElementView el = defView.CreateElementViewFromLogic(logicEl);
                if (el != null)
                {
                    this.AddChild(el);
                }
            }
        }

        protected void AddChild(AdventureElementView child)
        {
            if (child._parent != null)
            {
                child._parent.RemoveChild(child);
            }

            this._childs.Add(child);

            child._parent = this;
        }

        protected void RemoveChild(AdventureElementView child)
        {
            this._childs.Remove(child);

            child._parent = null;

        }

        protected void DestroyChilds()
        {
            // The list is copied because each child's Destroy calls RemoveChild on this view,
            // which would change _childs during the loop.
            AdventureElementView[] currentChilds = this._childs.ToArray();
            foreach (AdventureElementView el in currentChilds)
            {
                el.Destroy();
            }
            this._childs = new List<AdventureElementView>();
        }

        /// <summary>
        /// Compares logic by reference among direct children only and returns null when none match.
        /// </summary>
        protected AdventureElementView GetViewElementByLogic(AdventureElementLogic logicElement)
        {
            foreach (AdventureElementView element in this._childs)
            {
                if (element.logic == logicElement)
                {
                    return element;
                }
            }

            return null;
        }
		
		/// <summary>
		/// A missing marker leaves the matching field unchanged; a missing gameObject is logged and
		/// nothing is set.
		/// </summary>
		public virtual void SetUpInteractionsPoints()
		{			
			if(this.gameObject == null)
			{
				Debug.LogError("NO GAMEOBJECT FOUND FOR " + this.logic.Def.ID);
				return;
			}

			Transform mainInteractionPointTR = this.gameObject.transform.FindChild(AdventureViewNames.MAIN_INTERACTION_POINT);
			
			if(mainInteractionPointTR != null )
			{				
				this.mainInteractionPoint = mainInteractionPointTR.gameObject;
			}
			
			
			Transform interactionPointGOTR = this.gameObject.transform.FindChild(AdventureViewNames.MAIN_INTERACTION_POINT_GO);		
			
			if(interactionPointGOTR != null )
			{			
				this.interactionPointGO = interactionPointGOTR.gameObject;
			}
		}

		public void SetPositon (Vector3 position)
		{
			gameObject.transform.position = position;
			
			// Stores the world position, so the variables match the object even when it has a
			// parent.
			logic.variables.SetFloat("PositionX", position.x);
			logic.variables.SetFloat("PositionY", position.y);
			logic.variables.SetFloat("PositionZ", position.z);	
		}		

		public void SetRotation (Quaternion quaternion)
		{
			// Sets the local rotation but stores Unity's euler angles, which lie in 0 to 360; for
			// example, Quaternion.Euler(0,-90,0) is stored as RotationY 270.
			gameObject.transform.localRotation = quaternion;
			
			Vector3 eulerAngles = quaternion.eulerAngles;
			
			logic.variables.SetFloat("RotationX", eulerAngles.x);
			logic.variables.SetFloat("RotationY", eulerAngles.y);
			logic.variables.SetFloat("RotationZ", eulerAngles.z);
		}

        public virtual void hLogicCreate(AdventureElementLogic elementLogic, object args)
        { }

        public virtual void hLogicDestroy(AdventureElementLogic elementLogic, object args)
        { }

        public virtual void hLogicChildsChange(AdventureElementLogic elementLogic, object args)
        { }

        public virtual void hLogicParentChange(AdventureElementLogic elementLogic, object args)
        { }

        public virtual void hLogicState(AdventureElementLogic elementLogic, object args)
        { }
    }
}
