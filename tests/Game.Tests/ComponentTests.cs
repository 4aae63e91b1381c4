/*
 * The components that designers place on scene objects (effects, behaviours, platform adaptors)
 * and the helpers other code calls, each on the few objects it works on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own scene objects through the inherited helpers, then drives time with
/// Frames or Seconds and input with Click before checking the result.
/// </summary>
public class ComponentTests : Play
{
	/// <summary>
	/// Builds a texture of the given size with every pixel set to one colour; SetPixels gets
	/// exactly width * height colours, e.g. 256 for a 16x16 texture.
	/// </summary>
	static Texture2D Filled(int width, int height, Color color)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
		return texture;
	}

	// A unit square in the x/y plane (uv 0..1) at the given corner and scale.
	static GameObject Quad(string path, Vector3 corner, Vector3 scale, params Type[] components)
	{
		// MeshFilter and MeshRenderer always come first, and any extra component types asked for
		// are appended after them.
		GameObject go = Objects(path, new[] { typeof(MeshFilter), typeof(MeshRenderer) }.Concat(components).ToArray());
		// A 2x2 vertex grid is a single tile with corners at 0 and 1 in x and y. Position and
		// scale then make it span from corner to corner + scale.
		new PlaneMeshH(2, 2).ApplyToMesh(go.GetComponent<MeshFilter>().mesh);
		go.transform.position = corner;
		go.transform.localScale = scale;
		return go;
	}

	[Fact]
	public void AlphaPainterClearsTheBrushUnderTheMouseAndCountsTheClearedShare()
	{
		// With corner (-0.5, -0.5, 2) and scale one, the mask covers x and y from -0.5 to 0.5 in
		// the plane z = 2.
		GameObject mask = Quad("eym_mask0", new Vector3(-0.5f, -0.5f, 2), Vector3.one, typeof(MeshCollider));
		mask.renderer.material.mainTexture = Filled(16, 16, Color.white);
		AlphaPainter painter = mask.AddComponent<AlphaPainter>();
		painter.brushtex = Filled(4, 4, new Color(1, 1, 1, 0));
		// One frame runs before any click, so the painter is set up on the mask first.
		Frames(1);

		// This point lies on the mask near its left edge, yet the cleared share stays 0 after the
		// click there.
		Vector3 edge = Camera.main.WorldToScreenPoint(new Vector3(-0.45f, 0, 2));
		Click(edge.x, edge.y);
		Assert.Equal(0f, painter.alphaPercent);

		Vector3 centre = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 2));
		Click(centre.x, centre.y);
		Texture2D painted = (Texture2D)mask.renderer.material.mainTexture;
		// The brush is 4x4 = 16 texels of the mask's 16x16 = 256, so one stamp at the centre
		// clears 16 / 256 = 6.25 %.
		Assert.Equal(6.25f, painter.alphaPercent);
		// Texel (7,7) lies under the stamp and is now transparent. Texel (3,3) lies outside it and
		// keeps full alpha.
		Assert.Equal(0f, painted.GetPixel(7, 7).a);
		Assert.Equal(1f, painted.GetPixel(3, 3).a);

		// ResetAlpha brings the counted share back to 0.
		painter.ResetAlpha();
		Assert.Equal(0f, painter.alphaPercent);
	}

	/// <summary>
	/// Builds a link whose start point is a new transform at the given position, with one end point
	/// per clip name. Each end point carries an AnimationClip of that same name.
	/// </summary>
	static AvoidLink Link(string id, Vector3 start, params string[] clips)
	{
		AvoidLink link = new AvoidLink { ID = id, starPoint = new GameObject(id).transform };
		link.starPoint.position = start;
		link.endPoints = clips.Select(c => new AvoidEndPoint { ID = c, animation = new AnimationClip { name = c } }).ToArray();
		return link;
	}

	[Fact]
	public void AvoidScriptFleesByAnEndPointOfTheNearestLinkWhileTheTargetIsClose()
	{
		GameObject bird = Objects("Bird", typeof(Animation));
		AvoidScript avoid = bird.AddComponent<AvoidScript>();
		// Automatic node switching is off, so only the distance to the target decides what the
		// bird plays.
		avoid.nodeAutoSwitchEnable = false;
		avoid.gameObjectNameToAvoid = "Eymerich";
		// The "near" link starts at x = 1 and has two end points. The "far" link starts at x = 5
		// and has one.
		avoid.links = new[] { Link("far", new Vector3(5, 0, 0), "far_end"), Link("near", new Vector3(1, 0, 0), "near_a", "near_b") };
		GameObject player = Objects("Eymerich");
		player.transform.position = new Vector3(10, 0, 0);
		// With the player at x = 10, a full second passes and no animation plays.
		Seconds(1);
		Assert.False(bird.animation.isPlaying);

		player.transform.position = new Vector3(0.5f, 0, 0);
		HashSet<string> played = new HashSet<string>();
		// Every frame for 300 frames, the name of each playing state is recorded. Both end points
		// of the nearest link must show up, and the far link's clip must never play.
		for (int i = 0; i < 300; i++)
		{
			Frames(1);
			foreach (AnimationState state in bird.animation)
				if (bird.animation.IsPlaying(state.name)) played.Add(state.name);
		}
		// The set has no order of its own, so it is sorted before being compared.
		Assert.Equal(new[] { "near_a", "near_b" }, played.OrderBy(n => n));

		// Disable sets every animation state's speed to 0, and Enable sets each one back to 1.
		avoid.Disable();
		Assert.All(bird.animation.Cast<AnimationState>(), s => Assert.Equal(0f, s.speed));
		avoid.Enable();
		Assert.All(bird.animation.Cast<AnimationState>(), s => Assert.Equal(1f, s.speed));
	}

	[Fact]
	public void FadeObjectFadesEachFrameAndCallsBackOnceItIsDone()
	{
		GameObject plane = Objects("PlaneCadavere", typeof(MeshRenderer), typeof(FadeObject));
		// A frame runs first so the fader is started before FadeOut is called.
		Frames(1);
		int completed = 0;
		plane.GetComponent<FadeObject>().FadeOut(1f, () => completed++);
		// After 20 frames of the one-second fade, alpha is 0.5 and the callback has not run yet.
		Frames(20);
		Assert.Equal(0.5f, plane.renderer.material.color.a, 3);
		Assert.Equal(0, completed);

		// Two more seconds run the fade past its end. The callback has then run exactly once, and
		// alpha is 0 or below.
		Seconds(2);
		Assert.Equal(1, completed);
		Assert.True(plane.renderer.material.color.a <= 0);
	}

	[Fact]
	public void GameObjectUtilsSearchAndChangeWholeHierarchies()
	{
		GameObject door = Objects("Door", typeof(MeshRenderer));
		// The knob's name is given with spaces around it, and the search for "Knob" still finds
		// it.
		GameObject knob = Objects("Door/ Knob ", typeof(MeshRenderer));
		GameObject frame = Objects("Door/Panel/DoorFrame", typeof(MeshRenderer));
		frame.tag = "FlashFXIgnore";

		// Prefix matching includes the root itself and reaches grandchildren: Door and DoorFrame
		// match, while Knob does not.
		Assert.Equal(new[] { door.transform, frame.transform }, GameObjectUtils.GetChildsWithNameStartWith("Door", door.transform));
		Assert.Same(knob.transform, GameObjectUtils.GetChildsByNameRecursive("Knob", door.transform));
		// A name found nowhere in the hierarchy gives null.
		Assert.Null(GameObjectUtils.GetChildsByNameRecursive("Hinge", door.transform));

		// Color.white / 2 halves every channel, so each renderer in the tree ends with red 0.5.
		GameObjectUtils.SetColorOfGameObjectRecursive(Color.white / 2, door.transform);
		// This overload sets a named colour property on every renderer in the tree.
		GameObjectUtils.SetColorOfGameObjectRecursive("_TintColor", Color.red, door.transform);
		foreach (GameObject go in new[] { door, knob, frame })
		{
			Assert.Equal(0.5f, go.renderer.material.color.r);
			Assert.Equal(Color.red, go.renderer.material.GetColor("_TintColor"));
		}

		// The FlashFXIgnore tag on the frame keeps its Diffuse shader. The other renderers switch
		// to the mask shader while _FlashI stays between -1.5 and 1.5.
		GameObjectUtils.FlashFxOn(door);
		Seconds(0.25f);
		Assert.Equal("JALVAVO/EVILGUI_MobileMask", knob.renderer.material.shader.name);
		Assert.Equal("Diffuse", frame.renderer.material.shader.name);
		Assert.InRange(door.renderer.material.GetFloat("_FlashI"), -1.5f, 1.5f);
		// Half a second later the flash has ended: the door uses the plain mobile shader and
		// _FlashI rests at 2.
		Seconds(0.5f);
		Assert.Equal("JALVAVO/EVILGUI_Mobile", door.renderer.material.shader.name);
		Assert.Equal(2f, knob.renderer.material.GetFloat("_FlashI"));
	}

	[Fact]
	public void PlaneMeshLaysOutTwoTrianglesATileOverAGridOfVertices()
	{
		Mesh flat = new Mesh();
		// Three columns by two rows: x runs over the columns and z steps -1 per row. u is column /
		// 2 and v is the row index.
		new PlaneMesh(3, 2).ApplyToMesh(flat);
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 0, -1), new Vector3(1, 0, -1), new Vector3(2, 0, -1) }, flat.vertices);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(1, 1) }, flat.uv);
		// Each tile gets two triangles. The first tile uses 3,1,0 and 3,4,1, and the second tile
		// is the same pattern shifted by one vertex.
		Assert.Equal(new[] { 3, 1, 0, 3, 4, 1, 4, 2, 1, 4, 5, 2 }, flat.triangles);

		Mesh upright = new Mesh();
		new PlaneMeshH(3, 2).ApplyToMesh(upright);
		// The H variant lays the same grid upright. Vertex 5 (column 2, row 1) sits at y = 1
		// instead of z = -1.
		Assert.Equal(new Vector3(2, 1, 0), upright.vertices[5]);
	}

	[Fact]
	public void VerletPointsKeepTheirSpeedAndSticksPullThemBackPastTheirLength()
	{
		VerletPoint a = new VerletPoint(0, 0, 0), b = new VerletPoint(1, 0, 0);
		VerletStick stick = new VerletStick(a, b);
		// b's current x moves to 1.5 while its previous x stays at 1. Update then adds the step
		// again, 1.5 + (1.5 - 1) = 2, so b keeps its speed.
		b.x = 1.5f;
		b.Update();
		Assert.Equal(2f, b.x);

		// The ends start at 0 and 2. Each moves 0.55 toward the other, leaving them 0.9 apart,
		// closer than the 1 unit between them when the stick was made.
		stick.Contract();
		Assert.Equal(0.55f, a.x, 4);
		Assert.Equal(1.45f, b.x, 4);
	}

	// The bake of the shipped Resources/Retopology/AMCARC01_Retopology.bytes: a 160x120 screen,
	// a grid point every 40 pixels, the scene's ground 5 units in front of the camera, two models.
	[Fact]
	public void RetopologyBakeSavesTheSceneMeshesAndTheLoadBringsThemBack()
	{
		// This path is computed before the variable below is set, so it still names the shipped
		// resource.
		string shipped = Path.Combine(Application.dataPath, "Resources", "Retopology", "AMCARC01_Retopology");
		// The process id keeps this temporary data folder apart from other test runs.
		string data = Path.Combine(Path.GetTempPath(), "fx-retopology-" + Environment.ProcessId);
		string baked = Path.Combine(data, "Resources", "Retopology", "AMCARC01_Retopology");
		Directory.CreateDirectory(Path.GetDirectoryName(baked));
		// From here on the data path is the temporary folder, so the bake writes its file under
		// it.
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
		try
		{
			// Together with the density of 40 pixels, this screen size sets the grid: the
			// environment mesh has 6 * 5 vertices.
			EnginePlayer.SetScreenSize(160, 120);
			// The ground quad spans x -5..5 and y -4..4 in the plane z = 5, so every grid vertex
			// lands at z = 5.
			GameObject ground = Quad("Ground", new Vector3(-5, -4, 5), new Vector3(10, 8, 1));
			ground.layer = LayerMask.NameToLayer("Retopology");
			Objects("AMCARC01_Retopology/wall", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
			CRetopology bake = GameObject.Find("AMCARC01_Retopology").AddComponent<CRetopology>();
			// Turning loading off makes this component bake the scene rather than read the file.
			bake.m_loadData = false;
			bake.m_density = new Vector2(40, 40);
			bake.m_RetopologyList = new[] { ground };
			bake.m_ModelsMaterial = new Material(Shader.Find("Diffuse"));
			bake.m_Models = new[] {
				new CViewportMappingModels { model = Quad("Barrel", new Vector3(-1, -1, 3), Vector3.one), texture = Filled(8, 8, Color.red) },
				new CViewportMappingModels { model = Quad("Chair", new Vector3(0.5f, 0, 4), Vector3.one), texture = Filled(4, 4, Color.green) } };
			Frames(1);

			// The bytes written must equal the shipped file byte for byte.
			Assert.Equal(File.ReadAllBytes(shipped + ".bytes"), File.ReadAllBytes(baked + ".bytes"));
			Mesh environment = bake.getCreatedGameObject().GetComponent<MeshFilter>().mesh;
			Mesh objects = bake.getCreatedGameObject().transform.Find("environmentObjects").GetComponent<MeshFilter>().mesh;
			Assert.Equal(6 * 5, environment.vertexCount);
			Assert.All(environment.vertices, v => Assert.Equal(5f, v.z, 4));
			// The two model quads bring 4 vertices each, 8 in all.
			Assert.Equal(8, objects.vertexCount);
			// After the bake, the source models' renderers are switched off.
			Assert.False(GameObject.Find("Barrel").renderer.enabled);

			// A second object with the same name, whose CRetopology keeps its default settings,
			// reads the baked file back.
			GameObject scene = Objects("AMCARC01_Retopology", typeof(MeshRenderer));
			CRetopology load = scene.AddComponent<CRetopology>();
			Frames(1);
			GameObject loaded = load.getCreatedGameObject();
			GameObject loadedModels = loaded.transform.Find("AMCARC01_Retopology_robjects").gameObject;
			Mesh loadedObjects = loadedModels.GetComponent<MeshFilter>().mesh;
			// Vertices, triangles and uv of both meshes must round-trip unchanged.
			Assert.Equal(environment.vertices, loaded.GetComponent<MeshFilter>().mesh.vertices);
			Assert.Equal(environment.triangles, loaded.GetComponent<MeshFilter>().mesh.triangles);
			Assert.Equal(environment.uv, loaded.GetComponent<MeshFilter>().mesh.uv);
			Assert.Equal(objects.vertices, loadedObjects.vertices);
			Assert.Equal(objects.triangles, loadedObjects.triangles);
			Assert.Equal(objects.uv, loadedObjects.uv);
			Assert.Equal(16, loadedModels.renderer.material.mainTexture.width);
			// Once the loaded mesh is in place, the scene object's own renderer is switched off.
			Assert.False(scene.renderer.enabled);
		}
		finally
		{
			// The variable is cleared and the folder deleted even when an assertion fails.
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
			Directory.Delete(data, true);
		}
	}

	[Fact]
	public void AspectRatioScriptLetterboxesOrPillarboxesTheCameraToFourThirds()
	{
		// On a square 1024x1024 screen, a 4:3 box at full width is 768 pixels high. That gives a
		// height of 0.75, centred at y = (1 - 0.75) / 2 = 0.125.
		EnginePlayer.SetScreenSize(1024, 1024);
		Camera.main.gameObject.AddComponent<AspectRatioScript>();
		Frames(1);
		Rect box = Camera.main.rect;
		// Values are rounded to 4 places before comparing.
		Assert.Equal(new[] { 0f, 0.125f, 1f, 0.75f }, new[] { box.x, box.y, box.width, box.height }.Select(v => (float)Math.Round(v, 4)));
		Assert.False(AspectRatioScript.is16_9);

		// At 1280x720 the 4:3 box is 720 * 4 / 3 = 960 wide. That leaves 160 pixels on each side:
		// x = 160 / 1280 = 0.125, width = 0.75, offsetX = 160.
		EnginePlayer.SetScreenSize(1280, 720);
		AspectRatioScript.enableFixedAspectRation = true;
		Camera gui = Objects("GuiCamera", typeof(Camera)).camera;
		// The script sits on CameraArea1, yet the rect checked is the one on the camera named
		// GuiCamera.
		Objects("CameraArea1", typeof(Camera), typeof(AspectRatioScript));
		Frames(1);
		box = gui.rect;
		Assert.Equal(new[] { 0.125f, 0f, 0.75f, 1f }, new[] { box.x, box.y, box.width, box.height }.Select(v => (float)Math.Round(v, 4)));
		Assert.True(AspectRatioScript.is16_9);
		Assert.Equal(960, EvilGuiComponent.ScreenWidth);
		Assert.Equal(720, EvilGuiComponent.ScreenHeight);
		Assert.Equal(160, AspectRatioScript.offsetX);
	}

	[Fact]
	public void GraphicsModeOptionChoosesThePlatformMaterialsFolder()
	{
		// HD is switched on first, so the chosen graphics mode decides the folder.
		PlatformManager.Self.HD = true;
		GameObject retopology = Objects("AMCARC01_Retopology", typeof(MeshRenderer));
		Material own = retopology.renderer.material;

		// Option 0 selects the low mode and folder Detail0, and the retopology object keeps its
		// own material instance.
		MainMenuOptions.Self.Fx_GfxMode.selected = 0;
		PlatformManager.Self.SetUpMaterialsOfScene("AMCARC01");
		Assert.IsType<GfxMode_Low>(GfxModes.current);
		Assert.Equal("Detail0", PlatformManager.Self.materialOverrideFolder);
		Assert.Same(own, retopology.renderer.material);

		// Option 1 selects the mid mode and folder Detail1.
		MainMenuOptions.Self.Fx_GfxMode.selected = 1;
		PlatformManager.Self.SetUpMaterialsOfScene("AMCARC01");
		Assert.IsType<GfxMode_Mid>(GfxModes.current);
		Assert.Equal("Detail1", PlatformManager.Self.materialOverrideFolder);

		GameObject heavy = Objects("HeavyFx", typeof(DisableOnMobileScript));
		Frames(1);
		// Unity's == reports a destroyed object as null. Under this mode the object is gone after
		// one frame.
		Assert.True(heavy == null);
	}

	[Fact]
	public void PlatformAdaptorsFitTheSceneToTheScreenAndDevice()
	{
		EnginePlayer.SetScreenSize(1280, 720);
		// At 16:9 the 4:3 frame destroys itself within two frames.
		GameObject frame = Objects("Frame4_3", typeof(DisableOn16_9Script));
		GameObject statue = Objects("Statue", typeof(MeshRenderer));
		statue.renderer.materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Bumped")) };
		MaterialReplaceOnMobileScript replace = statue.AddComponent<MaterialReplaceOnMobileScript>();
		replace.replaces = new[] { new MaterialReplace { index = 1, material = new Material(Shader.Find("Mobile/Diffuse")) } };
		GameObject sky = Objects("Scenery", typeof(MeshRenderer), typeof(MobileSortScript));
		sky.GetComponent<MobileSortScript>().material = new Material(Shader.Find("Mobile/Transparent"));
		Objects("Scenery/Hill", typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0, 25.5f);
		Objects("Scenery/Hill/Tree", typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0, 1);
		Objects("Scenery/Hill_Fader", typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0, 3);

		Frames(2);
		Assert.True(frame == null);
		// After two frames the material replacement has not happened yet. It applies on the third
		// frame, and then the component removes itself.
		Assert.Equal("Bumped", statue.renderer.materials[1].shader.name);
		Frames(1);
		Assert.Equal("Mobile/Diffuse", statue.renderer.materials[1].shader.name);
		Assert.True(replace == null);
		// The queues come in hierarchy order: Scenery, Hill, Tree, Hill_Fader.
		Assert.Equal(new[] { 0, 2550, 100, 2000 }, sky.GetComponentsInChildren<Renderer>().Select(r => r.material.renderQueue));
		// Children take over the shader of the sort script's material.
		Assert.Equal("Mobile/Transparent", GameObject.Find("Scenery/Hill/Tree").renderer.material.shader.name);
	}

	[Fact]
	public void EffectComponentsMoveAndTintTheirObjectsEachFrame()
	{
		GameObject torch = Objects("Torch", typeof(Light));
		torch.transform.position = new Vector3(1, 2, 3);
		torch.AddComponent<LightTremble>().positionVariation = new Vector3(0.5f, 0.5f, 0.5f);
		GameObject spot = Objects("Spot", typeof(Light), typeof(SpotTremble));
		GameObject rim = Objects("Rim", typeof(MeshRenderer));
		rim.renderer.materials = new[] { new Material(Shader.Find("Rim Light")), new Material(Shader.Find("Diffuse")) };
		rim.AddComponent<RimTremble>();
		SizeTrembleScript halo = Objects("Halo").AddComponent<SizeTrembleScript>();
		halo.mulValue = new Vector2(0.1f, 0.2f);
		halo.speedValue = new Vector2(1, 2);
		GameObject flag = Quad("Flag", Vector3.zero, Vector3.one, typeof(WaveScript));
		GameObject river = Objects("River", typeof(MeshRenderer));
		river.renderer.materials = new[] { new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(4, 4) }, new Material(Shader.Find("Diffuse")) };
		river.AddComponent<TexturePan>().velocity = 0.7f;
		GameObject mist = Objects("Mist", typeof(MeshRenderer));
		mist.renderer.material.mainTexture = new Texture2D(4, 4);
		mist.renderer.material.SetTexture("_AlphaTex", new Texture2D(4, 4));
		mist.AddComponent<TexturePan2D>().mulFactor = new Vector2(1, 0.5f);
		GameObject sparks = Objects("Sparks", typeof(MeshRenderer));
		UVAnimatorScript sheet = sparks.AddComponent<UVAnimatorScript>();
		sheet.texture = new Texture2D(256, 64);
		sheet.frameSize = new Vector2(64, 64);
		sheet.frequency = 0.1f;
		sheet.destroy = true;
		Objects("Ambient").AddComponent<ModAmbientLight>().AmbientLight = Color.red;
		Objects("Wheel").AddComponent<LocalRotateScript>().rotationDelta = Vector3.up;
		GameObject moon = Objects("Moon");
		moon.transform.position = Vector3.right;
		LocalRotateAroundScript orbit = moon.AddComponent<LocalRotateAroundScript>();
		orbit.target = Objects("Earth").transform;
		orbit.rotationDelta = Vector3.up;
		orbit.speed = 90;
		GameObject leaf = Objects("Leaf", typeof(ArmonicMoverScript));
		GlobalFog fog = Camera.main.gameObject.AddComponent<GlobalFog>();
		Camera.main.gameObject.AddComponent<Fog>();
		RainSplashAreaScript rain = Objects("Rain").AddComponent<RainSplashAreaScript>();
		rain.rangeX = new Vector2(-1, 1);
		rain.rangeZ = new Vector2(2, 3);
		rain.rangeFreq = new Vector2(0.1f, 0.2f);

		List<Transform> splashes = new List<Transform>();
		for (int i = 0; i < 90; i++)
		{
			Frames(1);
			// This check runs after the first frame: a 64x64 frame on a 256x64 sheet scales the
			// texture to 0.25 by 1.
			if (i == 0)
			{
				Assert.Equal(new Vector2(0.25f, 1), sparks.renderer.material.mainTextureScale);
				// The CadavereRain added here has spawned a soft splash by the next frame and has
				// removed itself by the end.
				Objects("Cadavere").AddComponent<CadavereRain>();
			}
			if (i == 1)
				Assert.NotNull(GameObject.Find("RainSplashSoft2(Clone)"));
			GameObject splash = GameObject.Find("RainSplash(Clone)");
			// Every distinct splash instance that appears during the 90 frames is collected.
			if (splash != null && !splashes.Contains(splash.transform))
				splashes.Add(splash.transform);
		}

		Vector3 shake = torch.transform.position - new Vector3(1, 2, 3);
		Assert.NotEqual(Vector3.zero, shake);
		// Each axis of the torch's shake stays within the 0.5 variation plus a small margin.
		Assert.All(new[] { shake.x, shake.y, shake.z }, d => Assert.InRange(d, -0.55f, 0.55f));
		Assert.InRange(torch.light.intensity, 0f, 2.6f);
		Assert.NotEqual(Color.white, torch.light.color);
		// t is the elapsed time at 1/30 s per frame, 90 frames giving 3 s.
		float t = (Time.frameCount - 1) / 30f;
		// The spot's intensity must lie within the range of this cosine over a phase offset from 0
		// to 1, sampled at 101 points.
		float[] spotRange = Enumerable.Range(0, 101).Select(k => Mathf.Cos(t / 15 + Mathf.Tan(t / 20) - 2 - k / 100f)).ToArray();
		Assert.InRange(spot.light.intensity, spotRange.Min() - 0.001f, spotRange.Max() + 0.001f);
		Assert.NotEqual(spotRange[0], spot.light.intensity, 3);
		Assert.InRange(rim.renderer.materials[0].GetFloat("_RimSize"), 0.21f, 0.5f);
		Assert.False(rim.renderer.materials[1].HasProperty("_RimSize"));
		Assert.InRange(halo.transform.localScale.x, 1f, 1.2f);
		Vector3[] waved = flag.GetComponent<MeshFilter>().mesh.vertices;
		// The wave leaves the vertices' y values at 0, 0, 1, 1 but moves vertex 2 off (0, 1, 0).
		Assert.Equal(new[] { 0f, 0f, 1f, 1f }, waved.Select(v => v.y));
		Assert.NotEqual(new Vector3(0, 1, 0), waved[2]);
		// A velocity of 0.7 over 3 s gives 2.1. The asserted 0.1 is its fractional part, and it
		// holds on both materials.
		Assert.All(river.renderer.materials, m => Assert.Equal(0.1f, m.mainTextureOffset.x, 3));
		// With mulFactor (1, 0.5), over 3 s only the alpha texture moves, to (3, 1.5); the main
		// texture stays at zero.
		Assert.Equal(3f, mist.renderer.material.GetTextureOffset("_AlphaTex").x, 3);
		Assert.Equal(1.5f, mist.renderer.material.GetTextureOffset("_AlphaTex").y, 3);
		Assert.Equal(Vector2.zero, mist.renderer.material.mainTextureOffset);
		// Four frames at 0.1 s each end the sheet, and destroy removes the object.
		Assert.True(sparks == null);
		Assert.Equal(Color.red, RenderSettings.ambientLight);
		Assert.Null(GameObject.Find("Cadavere").GetComponent<CadavereRain>());
		Assert.InRange(Camera.main.transform.position.y, 0.001f, 0.1f);
		Assert.Equal(90f, GameObject.Find("Wheel").transform.rotation.eulerAngles.y, 2);
		// The moon keeps radius 1 around the Earth and ends with x = 0.
		Assert.Equal(1f, moon.transform.position.magnitude, 3);
		Assert.Equal(0f, moon.transform.position.x, 3);
		// Three seconds of the harmonic motion give x = sin(3).
		Assert.Equal(Mathf.Sin(3), leaf.transform.localPosition.x, 3);
		Assert.InRange(fog.globalDensity, 1.0001f, 2.5f);
		Assert.NotEmpty(splashes);
		foreach (Transform splash in splashes)
		{
			// Each splash falls inside the rain's x and z ranges and is turned 90 degrees about x.
			Assert.InRange(splash.position.x, -1f, 1f);
			Assert.InRange(splash.position.z, 2f, 3f);
			Assert.Equal(90f, splash.rotation.eulerAngles.x, 2);
		}
	}

	[Fact]
	public void ReflectionUtilsLooksADotlessNameUpInTheSampleObjectsNamespace()
	{
		// A dotless name is looked up in the namespace of the sample object's type.
		Assert.Same(typeof(ResourcesManager), ReflectionUtils.GetTypeUsingAssembly("ResourcesManager", PlatformManager.Self));
		// GfxModes is not found by a dotless lookup next to PlatformManager, so the result is
		// null.
		Assert.Null(ReflectionUtils.GetTypeUsingAssembly("GfxModes", PlatformManager.Self));
		// A full name is found whatever the sample object is.
		Assert.Same(typeof(PlatformManager), ReflectionUtils.GetTypeUsingAssembly("PelveTec.AdventureEngine.PlatformManager", new GfxMode_Low()));
	}

	// The guard in the courtyard walks from the node nearest to him on to a node linked to it, and
	// stops while the player stands in his way.
	[Fact]
	public void RandomWalkTakesTheGuardOnToALinkedNodeAndStopsNearThePlayer()
	{
		NewGame();
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMCARC05");
		// Six seconds let the scene change to AMCARC05 finish before the guard is looked up.
		Seconds(6);
		Transform guard = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID("CHARACTER_Guardia").transform;
		Transform player = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID("EYMERICH").transform;
		AIWalkRandomNodeScript walk = Objects("AMCARC05/GuardWalk").AddComponent<AIWalkRandomNodeScript>();
		walk.characterElementID = "CHARACTER_Guardia";
		walk.nodes = new[] {
			new AIWalkNode { ID = "gate", transform = Objects("AMCARC05/gate").transform, links = new[] { "well" }, waitTime = 1 },
			new AIWalkNode { ID = "well", transform = Objects("AMCARC05/well").transform, links = new[] { "gate" }, waitTime = 1 } };
		// The gate sits at x = 0 and the well at x = 2, with a one-second wait at each.
		walk.nodes[0].transform.position = new Vector3(0, 1, 6);
		walk.nodes[1].transform.position = new Vector3(2, 1, 6);
		Seconds(1.5f);
		// After 1.5 s the guard is between x -1.9 and 0, on his way to the gate.
		Assert.InRange(guard.position.x, -1.9f, 0f);

		Vector3 away = player.position;
		// With the player 0.3 units ahead, two frames stop him, and he stays exactly still for
		// half a second.
		player.position = guard.position + new Vector3(0.3f, 0, 0);
		Frames(2);
		Vector3 stopped = guard.position;
		Seconds(0.5f);
		Assert.Equal(stopped, guard.position);

		player.position = away;
		float farthest = guard.position.x;
		// Once the player is moved back, the guard's largest x over five seconds must reach 1.5 to
		// 2, the well's side.
		for (int i = 0; i < 10; i++)
		{
			Seconds(0.5f);
			farthest = Mathf.Max(farthest, guard.position.x);
		}
		Assert.InRange(farthest, 1.5f, 2f);
	}
}
