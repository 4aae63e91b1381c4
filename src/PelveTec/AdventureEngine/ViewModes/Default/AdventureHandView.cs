/*
 * Creates an empty holder object for a hand and parents it to a named bone of the parent view's
 * object, offset by the TargetPosition and Rotation variables. Items whose logic becomes a child
 * of the hand are shown, parented to the holder and snapped to it. Items that leave are hidden and
 * moved back to their placeholder when one exists. An UpdaterScript on the holder calls Update
 * every frame to keep each child at the holder's origin.
 */
using UnityEngine;


namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureHandView : AdventureElementView
    {
		public AdventureHandView() : base () { }
		
        public override void Initialize()
        {
            base.Initialize();
			gameObject = new GameObject(AdventureViewNames.VIEWOF_HOLDER_PREFIX + string.Empty + logic.Def.ID);
			
			string boneName = this.logic.variables.GetString("BoneName", string.Empty);
			
			if(!string.IsNullOrEmpty(boneName))
			{				
				// Resolved from the logic parent's registered view; this sets _parent without
				// adding the hand to that view's child list.
				if(this.parent == null)
				{
					_parent = Adventure.current.view.GetElementByID(logic.parent.Def.ID) as AdventureElementView;
				}


				Transform boneTR = GameObjectUtils.GetChildsByNameRecursive(boneName, parent.gameObject.transform);
				
				// If the bone is not found, the holder stays unparented at its creation position.
				if(boneTR != null)
				{
					gameObject.transform.parent = boneTR.transform;
					gameObject.transform.localPosition = new Vector3(
						this.logic.variables.GetFloat("TargetPositionX", 0),
					    this.logic.variables.GetFloat("TargetPositionY", 0),
						this.logic.variables.GetFloat("TargetPositionZ", 0));
					
					gameObject.transform.localRotation = Quaternion.Euler(
						this.logic.variables.GetFloat("RotationX", 0),
						this.logic.variables.GetFloat("RotationY", 0),
						this.logic.variables.GetFloat("RotationZ", 0));
				}
			}
            this.CreateChildsView();
			// Update runs through this component each frame, after the children have been created.
			gameObject.AddComponent<UpdaterScript>().OnUpdate += new UpdaterScript.UpdaterScriptEvent(this.Update);
        }

        public override void CreateChildsView()
        {
            foreach (AdventureElementLogic newChild in this.logic.childs)
            {
                NewElementInHand(newChild);
            }
        }

        public override void Update()
        {
			base.Update();

			// Children are reset to the holder's origin every frame, which overrides any other
			// movement of a held item.
			foreach(AdventureElementView childV in _childs)
			{
				if(childV.gameObject != null)
				{
					childV.gameObject.transform.localPosition = Vector3.zero;
				}
			}
		}

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void hLogicChildsChange(AdventureElementLogic elementLogic, object args)
        {
            base.hLogicChildsChange(elementLogic, args);
            // args is the child logic whose parent changed. If it now belongs to this hand, the
            // item is being picked up; otherwise it has left the hand.
            AdventureElementLogic newChild = (AdventureElementLogic)args;

            if (newChild.parent == this.logic)
            {
                NewElementInHand(newChild);
            }
            else
            {
                GameObject elementGO = (((AdventureElementView)Adventure.current.view.GetElementByID(newChild.Def.ID)).gameObject);
                _childs.Remove((AdventureElementView)Adventure.current.view.GetElementByID(newChild.Def.ID));
                elementGO.SetActiveRecursively(false);
                elementGO.transform.parent = null;

                //Reassign previous object position and rotation
                GameObject oldClPh = GameObject.Find(AdventureViewNames.PLACE_HOLDER_PREFIX + newChild.Def.ID);
                if (oldClPh != null)
                {
                    elementGO.transform.position = oldClPh.transform.position;
                    elementGO.transform.rotation = oldClPh.transform.rotation;
                }
            }
        }

        /// <summary>
        /// Reuses a registered view or creates one and adds it as a child, reactivates it, and
        /// parents it to the holder. It stores the holder's world position in the item's Position
        /// variables, then zeroes the item's local position and rotation.
        /// </summary>
        protected void NewElementInHand(AdventureElementLogic newChild)
        {
            AdventureElementView childView = Adventure.current.view.GetElementByID(newChild.Def.ID) as AdventureElementView;
            if (childView == null)
            {
                AdventureView_Default defView = (AdventureView_Default)Adventure.current.view;
                childView = defView.CreateElementViewFromLogic(newChild);
                if (childView != null)
                {
                    this.AddChild(childView);
                }
            }
			
			if (childView == null)
			{
				return;
			}

			if(childView != null && !(childView.gameObject.active)) {
				
				childView.gameObject.SetActiveRecursively(true);
			}

            childView.gameObject.transform.parent = this.gameObject.transform;
            newChild.variables.SetFloat("PositionX", this.gameObject.transform.position.x);
            newChild.variables.SetFloat("PositionY", this.gameObject.transform.position.y);
            newChild.variables.SetFloat("PositionZ", this.gameObject.transform.position.z);

            childView.gameObject.transform.localPosition = Vector3.zero;
			childView.gameObject.transform.localRotation = Quaternion.Euler(0,0,0);

        }
    }
}
