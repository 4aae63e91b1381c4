/*
 * Pops a modal in and out by scale. Awake records the authored scale and collapses the object to
 * zero, and Start grows it back with an elastic easing. Any mouse release shrinks it again, then
 * returns the game to the menu state and destroys the object. The static locked flag goes up on
 * mouse press and comes down one easing length after release.
 */
using UnityEngine;

using PelveTec;
using PelveTec.AdventureEngine;



public class IAPModalScript : MonoBehaviour {


    /// <summary>
    /// Static, so the last modal to wake sets the size for all of them; Awake overwrites the
    /// initializer value before Start reads it.
    /// </summary>
    private static Vector3 scale = new Vector3(1.666464f, 0.8055903f, 0.4243069f);
    public static bool locked = false;

    private void Awake() {
        scale = this.transform.localScale;

        this.transform.localScale = Vector3.zero;
    }

	// Use this for initialization
	void Start () {
	    Easing.easeFloat(0, 1, .75f, EasingType.OutElasticBig).setOnEasingProgressFloat(delegate(Easing es, float val) {
            try
            {
                if (this.gameObject != null)
                {
                    this.gameObject.transform.localScale = scale * val;
                }
            }
            catch (System.Exception e) { 
            }
        });

        // The root gets render queue 10000, its children 10001 and grandchildren 10002, so deeper
        // parts draw later and the whole modal draws after ordinary scene queues.
        SetRendererQueue(this.transform, 10000);
        locked = false;
	}
	
	// Update is called once per frame
	void Update () {

        Debug.Log("---MODAL");

        if (Input.GetMouseButtonDown(0)) {
            locked = true;
           
        }

        if (Input.GetMouseButtonUp(0))
        {
            Hide();

            Easing.easeFloat(0, 1, 1, EasingType.Linear).setOnEasingComplete(delegate() {
                locked = false;
            });
        }
	}

    private void Hide() {

        // The IAPModal group tag lets the completion handler remove this easing group once the
        // menu state is entered; the try blocks cover callbacks that run after the object is gone.
        Easing.easeFloat(1, 0, .75f, EasingType.InElasticBig, "IAPModal").setOnEasingProgressFloat(delegate(Easing es, float val) {
            try
            {
                if (this.gameObject != null)
                {
                    this.gameObject.transform.localScale = scale * val;
                }
            }
            catch (System.Exception e)
            {
            }
        }).setOnEasingComplete(delegate() {
            AdventureInAppPurchase.WaitEnd();
            AdventureInAppPurchase.WaitEnd();
            if (Adventure.current != null)
            {
                Adventure.current.StateManager.Change<AdventureMainState_Menu>();
                EasingManager.removeEasingGroup("IAPModal");
            }

            try
            {
                if (this.gameObject != null)
                {
                    Destroy(this.gameObject);
                }
            }
            catch (System.Exception e)
            {

            }
        });
    }

    private void SetRendererQueue(Transform transform, int val) {
        if (transform.renderer != null) {
            transform.renderer.material.renderQueue = val;

        }

        foreach (Transform child in transform) {
            SetRendererQueue(child, val + 1);
        }
    }
}
