/*
 * Plays a timed end-of-game sequence and then loads the "BetaEnd" level. Start picks a
 * per-language text texture and builds a chain of easings, where each step starts from the
 * completion callback of the step before it. The black overlay fades out, the text is revealed and
 * flashed, then the title fades in, flashes and fades out while the black overlay fades back in.
 * Awake and OnDestroy turn the GuiCamera off and on again around this scene. Update keeps the
 * adventure view in its Disable state for as long as the script lives.
 */
using UnityEngine;

public class Amvill10EndGameScript : MonoBehaviour
{
	public GameObject text;
	public GameObject title;
	/// <summary>
	/// Overlay whose _TintColor alpha is 1 from Awake, eased down to 0 at the start of the
	/// sequence, and eased back up to 1 just before the level change.
	/// </summary>
	public GameObject black;
	
	/// <summary>
	/// Texture sets for the text object, chosen in Start by the id from LanguageModes; the _steam
	/// set replaces this one when the current version is Steam.
	/// </summary>
	public Texture2D ita;
	public Texture2D eng;
	public Texture2D fra;
	public Texture2D deu;
	public Texture2D esp;
    public Texture2D lat;

    public Texture2D ita_steam;
    public Texture2D eng_steam;
    public Texture2D fra_steam;
    public Texture2D deu_steam;
    public Texture2D esp_steam;
    public Texture2D lat_steam;

    public Texture2D titleTexture_steam;
	
	private float t = 0f;
    private void Awake()
    {
        // Alpha 1 makes the overlay opaque before Start's first fade runs, so nothing shows
        // through in the first frame.
        black.renderer.material.SetColor("_TintColor", new Color(0, 0, 0, 1));
        GameObject.Find("GuiCamera").camera.enabled = false;
    }
	void Start ()
    {
        // An id matching none of the six keeps this default: a Steam build with id "jpn" shows
        // eng, not eng_steam.
        Texture2D texture = eng;
        string currentTextLang = LanguageModes.GetTextLangID();

        if(SubVersioningDef.CurrentVersion.Steam)
        {
            if (currentTextLang == "ita") texture = ita_steam;
            if (currentTextLang == "eng") texture = eng_steam;
            if (currentTextLang == "fra") texture = fra_steam;
            if (currentTextLang == "deu") texture = deu_steam;
            if (currentTextLang == "esp") texture = esp_steam;
            if (currentTextLang == "lat") texture = lat_steam;
        }
        else
        {
            if (currentTextLang == "ita") texture = ita;
            if (currentTextLang == "eng") texture = eng;
            if (currentTextLang == "fra") texture = fra;
            if (currentTextLang == "deu") texture = deu;
            if (currentTextLang == "esp") texture = esp;
            if (currentTextLang == "lat") texture = lat;
        }
		
		text.renderer.material.SetTexture("_Diffuse",texture);                                                                        
		
		// The black fade-out and the text chain below both start in this same call and run side by
		// side.
		Easing.easeFloat(1,0,0.75f,EasingType.Linear).
        setOnEasingProgressFloat(
        delegate(Easing es,float val)
        {
            // Each progress callback checks its object for null, because the easings can still be
            // running after that object has been destroyed.
            if (black != null) 
            {
                black.renderer.material.SetColor("_TintColor", new Color(0, 0, 0, val));
            }
        });
		
		Easing.easeFloat(1,0.75f,5f,EasingType.Linear).
        setOnEasingProgressFloat(
        delegate(Easing es,float val)
        {
            if(text != null)
            {
                text.renderer.material.SetFloat("_AlphaMask",val);
            }
        })
        .setOnEasingComplete(
            delegate()
            {
                // After the text reveal finishes, _FlashI sweeps from -2 to 2 across the text.
                Easing.easeFloat(-2f,2f,0.75f,EasingType.Linear).
                    setOnEasingProgressFloat(
                    delegate(Easing es, float val)
                    {
                        if (text != null)
                        {
                            text.renderer.material.SetFloat("_FlashI", val);
                        }
                    })
                    .setOnEasingComplete(
                        delegate()
                        {
                            // The text mask is restored and the title fade-in start together; only
                            // the title easing continues the chain.
                            Easing.easeFloat(0.75f, 1, 0.5f, EasingType.InOutCubic).
                                setOnEasingProgressFloat(
                                delegate(Easing es, float val)
                                {
                                    if (text != null)
                                    {
                                        text.renderer.material.SetFloat("_AlphaMask", val);
                                    }
                                });

                            Easing.easeFloat(0f, 1, 2f, EasingType.InOutCubic).
                                setOnEasingProgressFloat(
                                delegate(Easing es, float val)
                                {
                                    if (title != null)
                                    {
                                        title.renderer.material.SetFloat("_Alpha", val);
                                    }
                                })
                                .setOnEasingComplete(
                                    delegate()
                                    {
                                        Easing.easeFloat(-2f, 6f, 2f, EasingType.Linear).
                                            setOnEasingProgressFloat(
                                            delegate(Easing es, float val)
                                            {
                                                if (title != null)
                                                {
                                                    title.renderer.material.SetFloat("_FlashI", val);
                                                }
                                            })
                                            .setOnEasingComplete(
                                                delegate()
                                                {
                                                    // The title fade-out and the black fade-in start
                                                    // together. The level load is tied only to the black
                                                    // fade, so the load happens once the screen is fully
                                                    // black.
                                                    Easing.easeFloat(1, 0, 0.5f, EasingType.InOutCubic).
                                                        setOnEasingProgressFloat(
                                                        delegate(Easing es, float val)
                                                        {
                                                            if (title != null)
                                                            {
                                                                title.renderer.material.SetFloat("_Alpha", val);
                                                            }
                                                        });

                                                    Easing.easeFloat(0, 1, 0.75f, EasingType.Linear).
                                                        setOnEasingProgressFloat(
                                                        delegate(Easing es, float val)
                                                        {
                                                            if (black != null)
                                                            {
                                                                black.renderer.material.SetColor("_TintColor", new Color(0, 0, 0, val));
                                                            }
                                                        })
                                                        .setOnEasingComplete(
                                                            delegate()
                                                            {
                                                                Application.LoadLevel("BetaEnd");
                                                            });
                                                });
                                    });
                        });
            });

        // The Steam title texture is set after the chain is built but within the same Start call.
        if(SubVersioningDef.CurrentVersion.Steam)
        {
		    title.renderer.material.SetTexture("_Diffuse",titleTexture_steam);
        }
	}

    private void Update()
    {
        // Foza l'audio accessibile su disabled
        try
        {
            // If Current is not an AdventureView_Default_State, the as cast yields null, the is
            // test below is false, and the view is switched to Disable anyway.
            PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State stateEnd = (PelveTec.AdventureEngine.Adventure.current.view as PelveTec.AdventureEngine.AdventureView).StateManager.Current as PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State;

            // Change runs only when the state is not already Disable, which avoids re-entering the
            // state every frame. A missing adventure or view throws, and the empty catch ignores
            // it.
            if (!(stateEnd is PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_Disable))
            {
                (PelveTec.AdventureEngine.Adventure.current.view as PelveTec.AdventureEngine.AdventureView).StateManager.Change<PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_Disable>();
            }
        }
        catch (System.Exception) { }
    }

    private void OnDestroy()
    {
        // Re-enables the camera that Awake disabled.
        GameObject.Find("GuiCamera").camera.enabled = true;
    }
}
