/*
 * Hosts an existing GameObject as a GUI element. create sets up a new host object with zero width
 * and height and turns click gathering off. It then hands the model to setModel, which parents it
 * under the host at a local Y offset of zdisplacement. setModel destroys any previously held model
 * before taking the new one, and it leaves gmo and objectModel pointing at the same object.
 */
using UnityEngine;

public class EvilGui3DModel : EvilGuiComponent
{
	public GameObject gmo;
	protected float zdisplacement=0;
    public GameObject objectModel;

    #region factory methods

    // full create
    public static EvilGui3DModel create(string name, GameObject obj, int x, int y, float zdisplacement)
	{
		return (EvilGui3DModel.create (name, obj, x, y, zdisplacement,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left));
	}

	public static EvilGui3DModel create(string name, GameObject obj, int x, int y, float zdisplacement, EvilGuiComponent parentComponent)
	{
		return (EvilGui3DModel.create (name, obj, x, y, zdisplacement, parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left));
	}

	// state creation
	public static EvilGui3DModel create(string name, GameObject obj, int x, int y,float _zdisplacement, EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
		EvilGui evilgui = EvilGui.instance ();
		GameObject go = new GameObject ();

		EvilGui3DModel gui = go.AddComponent ("EvilGui3DModel") as EvilGui3DModel;

		// zdisplacement must be set before setModel runs, because setModel reads it for the
		// model's local position.
		gui.zdisplacement = _zdisplacement;
		gui.setName (name);
		gui.attachTransform = gui.transform;
		gui.register (parentComponent);
		gui.InitGui (x, y, 0, 0, verticalAlign, horizontalAlign);
		gui.evilgui = evilgui;
		gui.gatherClicks = false;
		gui.setModel (obj);
		gui.attachTransform.Rotate (0,0,0);
		return gui;
	}

    #endregion

	public void setModel(GameObject model)
	{
      // The old model is destroyed so that each host keeps one child model.
      if(gmo != null){
          GameObject.Destroy(gmo);
      }

      gmo=model;
      gmo.transform.parent = transform;
      // The displacement goes on local Y only. X and Z stay at the host's origin.
      gmo.transform.localPosition = new Vector3(0, zdisplacement, 0);
      objectModel = gmo;
      refresh();
	}


	void Start()
	{
	}

	public override void onUpdate()
	{
	}

	public override void onComponentChange()
	{
	}

}
