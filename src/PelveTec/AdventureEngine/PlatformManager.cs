/*
 * Holds platform-dependent rendering settings in a lazily created shared instance and applies them
 * to the scene. When HD is set, scene material setup walks the retopology (or GI) root and every
 * object tagged SCENE. It replaces each renderer material with a same-named material that
 * ResourcesManager loads from the folder named by the current texture-detail mode. Camera helpers
 * set the main camera's rendering path off mobile and pass every camera to the nested FxFactory.
 * FxFactory's private helpers enable camera effect components by name according to GfxModes flags.
 */
using UnityEngine;
using System;
using PelveTec.AdventureEngine.UIs.PC;

namespace PelveTec.AdventureEngine
{
    public class PlatformManager
    {
		// SINGLETON
		protected static PlatformManager _instance;
		/// <summary>
		/// Read by FxFactory.AddPostProcessToCurrentCamera, which returns at once while this is
		/// false.
		/// </summary>
		public bool PostProcessAllowed=false;
		/// <summary>
		/// Gates SetUpMaterialsOfScene, which does nothing while this is false.
		/// </summary>
		public bool HD=false;

		/// <summary>
		/// Only a starting value, because SetUpMaterial overwrites it from
		/// GfxModes.current.textureDetail on every call.
		/// </summary>
		protected string _materialOverrideFolder="Detail0";

        public PlatformManager()
        {

        }

        /// <summary>
        /// Creates the shared instance on first access and returns that same instance afterwards.
        /// </summary>
        public static PlatformManager Self
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlatformManager();
                }
                return _instance;
            }
        }

		public string materialOverrideFolder
		{
			get
			{
				return _materialOverrideFolder;
			}
			
			set
			{
				_materialOverrideFolder=value;
			}
		}
		
		/// <summary>
		/// For sceneName "Hall" it first tries "Hall_Retopology" and then "Hall_GI", and it
		/// processes whichever root is found. It then processes all objects tagged SCENE, in each
		/// case with no material suffix.
		/// </summary>
		public void SetUpMaterialsOfScene(string sceneName)
		{
			if (!HD)
			{
				return;
			}
			
			string retopologyName=sceneName+"_Retopology";
			GameObject retopology=GameObject.Find(retopologyName);
			
			if (retopology==null)
			{
				retopology=GameObject.Find(sceneName+"_GI");//For backwords compatibility
			}
			
			if (retopology!=null)
			{
				SetUpMaterialsOfGameObject(retopology,string.Empty);
			}
			
			GameObject[] scenes=GameObject.FindGameObjectsWithTag("SCENE");
			foreach(GameObject scene in scenes)
			{
				SetUpMaterialsOfGameObject(scene,string.Empty);	
			}	
		}
		
		/// <summary>
		/// Depth-first over the whole hierarchy. Renderer.materials hands back an array, so the
		/// replaced entries only take effect when the array is assigned back to the renderer.
		/// </summary>
		public void SetUpMaterialsOfGameObject(GameObject gameObject,string materialSuffix)
		{
			Renderer renderer=gameObject.renderer;
			if (renderer!=null)
			{
				Material[] materials=renderer.materials;
				for(int i=0; i<materials.Length;i++)
				{
					materials[i]=SetUpMaterial(materials[i],materialSuffix);
				}
				renderer.materials=materials;
			}
			
			for(int i=0; i<gameObject.transform.childCount;i++)
			{
				SetUpMaterialsOfGameObject(gameObject.transform.GetChild(i).gameObject,materialSuffix);
			}	
		}
		
		/// <summary>
		/// Unity appends "(Instance)" to instanced material names, so it is stripped to recover the
		/// asset name. For example, "Wall (Instance)" with the default folder and no suffix loads
		/// "Detail0/Wall" below the Materials folder. If no such asset exists, the original
		/// material is returned.
		/// </summary>
		public Material SetUpMaterial(Material inMaterial, string materialSuffix)
		{
			
			string matname= inMaterial.name;
		   	matname=matname.Replace("(Instance)",string.Empty).Trim();
		
		materialOverrideFolder = GfxModes.current.textureDetail;
			
			
		   Material material =ResourcesManager.Self.LoadMaterial(materialOverrideFolder+ResourcesManager.FOLDER_SEPARATOR+matname+materialSuffix);
		
		   if (material!=null)
			{
				return material;
			}
			
			return inMaterial;
		}
		
		public void SetUpRenderPathCamera(RenderingPath path)
		{
			
			// On Android and iOS the camera's rendering path is left as it is.
			if (!FxFactory.IsMobile)
			{
				Camera.main.renderingPath=path;
			}
			
		}
		
		public void SetUpPostProcessOfAllCameras()
		{
			// FindObjectsOfType returns only active cameras, so disabled ones are not passed on.
			UnityEngine.Object[] cameras=UnityEngine.Object.FindObjectsOfType(typeof(Camera));
			
			foreach( Camera camera in cameras)
			{
			      SetUpPostProcessOfCamera(camera);		
			}
		}
		
		public void SetUpPostProcessOfCamera(Camera camera)
		{
			FxFactory.AddPostProcessToCurrentCamera(camera);
		}
		
		public void AddBlobShadow(GameObject target)
		{
		}
		
        public class FxFactory
		{
			private static GameObject currentCamera;
			
			/// <summary>
			/// True only for Android and iPhonePlayer builds, and every effect helper below skips
			/// its work in that case.
			/// </summary>
			public static bool IsMobile
			{
				get
				{
					return (Application.platform== RuntimePlatform.Android || Application.platform== RuntimePlatform.IPhonePlayer);
				}
			}
			
			public static void AddPostProcessToCurrentCamera (Camera camera)
			{
				if(!PlatformManager.Self.PostProcessAllowed)
				{
					return;
				}
				
				// Quality levels 0 and 1 get no post-processing.
				if (QualitySettings.GetQualityLevel()<2)
				{
					return;
				}
			}
			
			
			/// <summary>
			/// Enables an existing SSAOEffect on currentCamera when SSAO is on in the current
			/// graphics mode, and does not add the component if it is missing.
			/// </summary>
			private static void AddSSAO()
			{
				if (!IsMobile)
				{
					
					if(GfxModes.current.ssaoEnabled)
					{
						SSAOEffect ssao=currentCamera.GetComponent<SSAOEffect>();
						
						if (ssao!=null)
						{
                            ssao.enabled = true;
                        }
					}
				}
				else
				{
					
				}
			}

			/// <summary>
			/// The SunShafts component is reached by name through SendMessage. When a
			/// LightShaftOrigin exists, the cloned instance is preferred over the scene one and
			/// becomes the shafts' target. Without a LightShaftOrigin, the shafts are only turned
			/// on.
			/// </summary>
			private static void AddShaft()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.shaftEnabled)
					{
						if(currentCamera.GetComponent("SunShafts")!=null)
						{
							currentCamera.GetComponent("SunShafts").SendMessage("TurnOn");								
						}
						
						GameObject lightShaftOrigin=GameObject.Find("LightShaftOrigin(Clone)");
						if (lightShaftOrigin==null)
						{
							lightShaftOrigin=GameObject.Find("LightShaftOrigin");
						}
						
						if(lightShaftOrigin!=null)
						{
							if (currentCamera.GetComponent("SunShafts")==null)
							{
								return;
							}
							
							currentCamera.GetComponent("SunShafts").SendMessage("TurnOn");							
							currentCamera.GetComponent("SunShafts").SendMessage("SetTarget", lightShaftOrigin.transform);	
						}						
						else
						{
							if(currentCamera.GetComponent("SunShafts")!=null)
							{
								currentCamera.GetComponent("SunShafts").SendMessage("TurnOn");								
							}
						}
					}
				}
			}
			
			/// <summary>
			/// A missing component makes the "as Behaviour" cast yield null, so setting enabled
			/// throws, and the empty catch turns that into a silent no-op.
			/// </summary>
			private static void AddAA()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.aaEnabled)
					{
						try{
						var script=currentCamera.GetComponent("AntialiasingAsPostEffect") as Behaviour;;
						script.enabled=true;
						}
						catch(Exception)
						{
						}
					}
				}
			}
			
			
			private static void AddGamma()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.gammaEnabled)
					{
						try{
						var script=currentCamera.GetComponent("ColorCorrectionCurves") as Behaviour;;
						 script.enabled=true;
						}
						catch(Exception)
						{
						}						
					}
				}
			}
			
			private static void AddBloom()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.bloomEnabled)
					{
						try{
						var script=currentCamera.GetComponent("BloomAndLensFlares") as Behaviour;;
						script.enabled=true;
						}
						catch(Exception)
						{
						}						
						
					}
				}
			}
			
			/// <summary>
			/// Like AddGlow and AddVignetting, this is switched by bloomEnabled rather than by a
			/// flag of its own.
			/// </summary>
			private static void AddCSE()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.bloomEnabled)
					{
						try{
						var script=currentCamera.GetComponent("ContrastStretchEffect") as Behaviour;;
						script.enabled=true;
						}
						catch(Exception)
						{
						}						
						
					}
				}
			}
			
			private static void AddGlow()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.bloomEnabled)
					{
						try{
						var script=currentCamera.GetComponent("GlowEffect") as Behaviour;;
						script.enabled=true;
						}
						catch(Exception)
						{
						}						
						
					}
				}
			}			
			
			private static void AddVignetting()
			{
				if (!IsMobile)
				{
					if(GfxModes.current.bloomEnabled)
					{
						try{
						var script=currentCamera.GetComponent("Vignetting") as Behaviour;;
						script.enabled=true;
						}
						catch(Exception)
						{
						}						
						
					}
				}
			}
		}
    }
}
