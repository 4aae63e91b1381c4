using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    /// <summary>
    /// AdventureItem view.
    /// </summary>
    public class AdventureItemView : AdventureElementView
    {
        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public AdventureItemView()
            : base()
        {
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();


            prefabName = logic.variables.GetString("PrefabName", string.Empty);

            //are we triying to create a close view of some scene item?
            GameObject gO = GameObject.Find(AdventureViewNames.VIEWOF_HOLDER_PREFIX + logic.Def.ID);

            //we are creating a close view of some item on scene?
            if (gO != null && logic.parent is AdventureSceneLogic)
            {
                gameObject = gO;


            }
            //we are creating item form his prefab
            else
            if (!string.IsNullOrEmpty(prefabName))
            {
                gameObject = ResourcesManager.Self.GetItemGameObjectFromPrefab(prefabName);
            }
            else
            {
                //this item lives on observation state?
                if (AdventureSceneView.current != null)
                    gO = AdventureSceneView.current.GetFromRemovedViewChild(AdventureViewNames.VIEWOF_HOLDER_PREFIX + logic.Def.ID);

                if (gO == null)
                {
                    //create an unity token
                    gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                }
                else
                {
                    gameObject = gO;
                }
            }

            //add an unity element script 
            AdventureElementViewBehaviour advElementViewbehaviour = gameObject.AddComponent<AdventureElementViewBehaviour>();

            //update information on unity element
            advElementViewbehaviour.logicElementID = logic.Def.ID;

            SetUpInteractionsPoints();

            CreateChildsView();

        }

        /// <summary>
        /// Creates the childs view.
        /// </summary>
        public override void CreateChildsView()
        {
            //create friends
            AdventureView_Default adView = (AdventureView_Default)Adventure.current.view;

            //creating friends
            foreach (AdventureElementLogic child in logic.childs)
            {
                if (typeof(AdventureCommandManagerLogic) != child.GetType())
                {
                    continue;
                }

                if (Adventure.current.view.GetElementByID(child.Def.ID) != null)
                {
                    Adventure.current.view.GetElementByID(child.Def.ID).Destroy();
                }
                //feed with eachfriend

                AdventureElementView a = adView.CreateElementViewFromLogic(child);

                //any registerd friend has view(friends could be: zones, cd, dvds, interactive backgrounds, etc)?
                if (a != null)
                {
                    AddChild(a);
                }
            }
        }

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        public override void Destroy()
        {
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }


            base.Destroy();
        }

    }
}
