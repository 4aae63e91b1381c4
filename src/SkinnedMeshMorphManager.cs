/*
 * Drives per-frame facial morphing of a skinned mesh. Sparse per-vertex offset sets are loaded
 * once per saveBSname from a binary or XML resource and shared through a static cache; they are
 * scaled by the weights in attributeProgress and added onto a copy of the renderer's mesh. Init
 * must run first, and Awake calls it: it binds an AudioSource, clones the shared mesh, builds the
 * idle expression and loads the offsets. Each Update then layers three weight sources in order: a
 * timed lerp between named expressions, five mouth weights chosen from the voice audio's 200-800
 * Hz loudness, and a blink state machine on one eyes-closed weight. SetMorph rebuilds the mesh
 * from the untouched source whenever any of these changed.
 */
using UnityEngine;
using System;
using PelveTec.AdventureEngine;
using System.Collections.Generic;
using System.Xml;

public class SkinnedMeshMorphManager : MonoBehaviour {

	/// <summary>
	/// Frequency treated as the top of the spectrum: BandVol maps a frequency f to bin floor(f *
	/// nSamples / fMax).
	/// </summary>
	private const float fMax = 24000f;
	/// <summary>
	/// Length of the spectrum buffer; GetSpectrumData needs a power of two from 64 to 8192, and 256
	/// is one.
	/// </summary>
	private const int nSamples = 256;
    /// <summary>
    /// Renderer whose sharedMesh Init replaces with a private copy; if it is not set, Init stops
    /// with an error.
    /// </summary>
    public SkinnedMeshRenderer skinnedMesh;

    /// <summary>
    /// Renderer's original mesh; SetMorph starts from its vertices every time, so offsets never
    /// pile up across frames.
    /// </summary>
    private Mesh sourceMesh;

    /// <summary>
    /// One entry per morph attribute. Only the count and vertex counts are used here, and index j
    /// lines up with blendShapes[j] and attributeProgress[j].
    /// </summary>
    public Mesh[] attributeMeshes;

    /// <summary>
    /// Current weight of each attribute, reallocated by Init to attributeMeshes.Length; Update
    /// rewrites it and SetMorph scales each offset set by it.
    /// </summary>
    public float[] attributeProgress;
    private float[] attributeProgressTemp; // Used only during Update()

    /// <summary>
    /// Sparse offsets per attribute; because of _cache this can be the same array as in other
    /// instances with the same saveBSname.
    /// </summary>
    private BlendShapeMorph[] blendShapes;

    /// <summary>
    /// Clone of sourceMesh owned by this component, assigned to the renderer so vertex edits don't
    /// alter the shared asset.
    /// </summary>
    private Mesh workingMesh;

    public bool buildBlendShape = true;
    public bool useCache = true;
    public bool reorderVertices = true;

    /// <summary>
    /// Resource key: Init stops while it is empty, and the loaders read Morphs/BSbin_&lt;name&gt;
    /// or Morphs/BS_&lt;name&gt; and cache under it.
    /// </summary>
    public string saveBSname = string.Empty;

    /// <summary>
    /// When true, Init tries the binary file first and reads the XML file only if that returns
    /// false.
    /// </summary>
    public bool LoadPrecalculatedBS = true;
    /// <summary>
    /// Whether normal offsets are read and applied; when false, the working mesh keeps its cloned
    /// normals.
    /// </summary>
    public bool LoadNormals = true;


    /// <summary>
    /// Named weight sets. After Init, entry 0 is the idle expression, and RemoveMorphExpression
    /// refuses to delete it, so GetExpressionByName can fall back to it.
    /// </summary>
    public List<MorphExpression> expressions;


    /// <summary>
    /// Expression the current blend starts from; it becomes _next_expression when a blend
    /// completes. Its eyes-closed weight also sets the floor a blink must reach before it writes.
    /// </summary>
    private MorphExpression _last_expression;

    /// <summary>
    /// Blend target; its mouth weights are the base values restored before labial weights are
    /// added.
    /// </summary>
    private MorphExpression _next_expression;

    private bool _performExpr = false;
    /// <summary>
    /// Blend progress from 0 to 1, advanced by deltaTime * _speedBlend.
    /// </summary>
    private float _stepExpr = 0f;

    #region <BLEND VARS>
    private float _speedBlend = 1f;

    /// <summary>
    /// When true, audio never drives the mouth shapes, though playing audio still keeps the mesh
    /// refreshing while the shapes decay.
    /// </summary>
    private bool forceDisableLabial;

    /// <summary>
    /// Update turns this off on silence or when playback stops, and back on when playing audio gets
    /// loud again.
    /// </summary>
    private bool enableLabial = true;

    /// <summary>
    /// Attribute indices of the five mouth shapes, matching _labial_blendweights slots 0 to 4.
    /// </summary>
    public int labial_blendshapeA = -1;
    public int labial_blendshapeE = -1;
    public int labial_blendshapeI = -1;
    public int labial_blendshapeO = -1;
    public int labial_blendshapeU = -1;

    /// <summary>
    /// Current mouth weights, each kept between 0 and _labialIntensity by SetLabial.
    /// </summary>
    private float[] _labial_blendweights = new float[5];

    /// <summary>
    /// Seconds for a mouth weight to rise fully. Half of it is the audio sampling period, and it is
    /// also the refresh window after speech ends.
    /// </summary>
    private float timeBlendLabial = .2f;

    /// <summary>
    /// Upper limit of each mouth weight and multiplier for its rise rate.
    /// </summary>
    private float _labialIntensity = 1f;

    /// <summary>
    /// Whether mouth weights were added in the last Update; the next Update uses it to restore base
    /// mouth weights first.
    /// </summary>
    private bool _talking = false;
    /// <summary>
    /// While true, Update returns at once, freezing expressions, mouth and blinks.
    /// </summary>
    private bool _pauseTalk = false;

    /// <summary>
    /// Mouth slot 0 to 4 being driven; any other value makes every mouth weight decay.
    /// </summary>
    private int currentVocal = -1;
    #endregion

    #region <BLINK VARS>
    /// <summary>
    /// Attribute index of the eyes-closed shape; -1 makes Blink do nothing.
    /// </summary>
    public int closedeyes_blendshape = -1;

    /// <summary>
    /// Blink weight change per second, set to 1 / blink time.
    /// </summary>
    private float _speedBlink = 0.2f;

    private float _timestayBlink = .5f;
    private float _timerblink = 0f;

    /// <summary>
    /// Current blink weight from 0 (open) to 1 (closed).
    /// </summary>
    private float _weightblink = 0f;

    /// <summary>
    /// Starting in end means no blink runs until Blink is called.
    /// </summary>
    private statusblink _blinkstatus = statusblink.end;
    #endregion


    /// <summary>
    /// Static, so all instances with the same saveBSname share one loaded array and each file is
    /// parsed once per key.
    /// </summary>
    private static Dictionary<string, BlendShapeMorph[]> _cache = new Dictionary<string, BlendShapeMorph[]>();


    /// <summary>
    /// Offsets of one attribute; only the vertices it moves are listed.
    /// </summary>
    struct BlendShapeMorph
    {
        public BlendShapeVertexMorph[] vertices;
    }

    struct BlendShapeVertexMorph
    {
        /// <summary>
        /// Vertex index in sourceMesh; position and normal are offsets added to that vertex, scaled
        /// by the attribute weight.
        /// </summary>
        public int originalIndex;
        public Vector3 position;
        public Vector3 normal;
    }

    //-----------------  FOR TALK  -----------------
    private AudioSource talk_audio;

    /// <summary>
    /// Spectrum buffer of nSamples bins, filled by BandVol.
    /// </summary>
    private float[] freqData;

    //-----------------  FOR TALK  -----------------

    void Awake()
    {
        // Running Init in Awake makes the working mesh and expressions exist before any other
        // component's Start calls into this one.
        this.Init();
    }

    /// <summary>
    /// Setup that every other member relies on. The audio source is prepared before the NoGfxToggle
    /// exit, so the talk methods have a source in that mode too. Each later failed check logs an
    /// error and returns, leaving setup partial.
    /// </summary>
    public void Init()
    {
        // Reuses the first AudioSource on the object and adds one only when none exists; both
        // paths apply the same volume, no autoplay and linear rolloff.
        AudioSource[] l_audios = gameObject.GetComponents<AudioSource>();

        //Inicializamos Audioclips
        if (l_audios.Length > 0)
        {
            talk_audio = l_audios[0];

            talk_audio.volume = ResourcesManager.Self.sfxVolume;
            talk_audio.playOnAwake = false;
            talk_audio.rolloffMode = AudioRolloffMode.Linear;
        }
        else
        {
            talk_audio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));

            talk_audio.volume = ResourcesManager.Self.sfxVolume;
            talk_audio.playOnAwake = false;
            talk_audio.rolloffMode = AudioRolloffMode.Linear;
        }

        freqData = new float[nSamples];


        if (AdventureConfig.NoGfxToggle) { return; }


        if(saveBSname == string.Empty) { Debug.LogError(gameObject.name + ": Save BSname not defined!"); return; }

        // COMPROBACION DE ERRORES EN LA INICIALIZACIÓN DE LA MASCARA
        int mmax = attributeMeshes.Length - 1;
        // These range checks only log; Init carries on, and Update indexes attributeProgress with
        // these values.
        if (labial_blendshapeA < 0 || labial_blendshapeA > mmax)
            Debug.LogError("labial_blendshapeA out of range 0-" + mmax.ToString());
        if (labial_blendshapeE < 0 || labial_blendshapeE > mmax)
            Debug.LogError("labial_blendshapeE out of range 0-" + mmax.ToString());
        if (labial_blendshapeI < 0 || labial_blendshapeI > mmax)
            Debug.LogError("labial_blendshapeI out of range 0-" + mmax.ToString());
        if (labial_blendshapeO < 0 || labial_blendshapeO > mmax)
            Debug.LogError("labial_blendshapeO out of range 0-" + mmax.ToString());
        if (labial_blendshapeU < 0 || labial_blendshapeU > mmax)
            Debug.LogError("labial_blendshapeU out of range 0-" + mmax.ToString());

        // A null attribute mesh stops Init before the renderer's mesh is replaced.
        for (int i = 0; i < attributeMeshes.Length; i++)
        {
            if (attributeMeshes[i] == null)
            {
                Debug.LogError("Attribute " + i + " has not been assigned.");
                return;
            }
        }

        if (skinnedMesh == null)
        {
            Debug.LogError("skinnedMesh not defined!");
            return;
        }

        sourceMesh = skinnedMesh.sharedMesh;

        // The renderer gets a clone, so morphing writes only to this instance's mesh while
        // sourceMesh stays the base for SetMorph.
        workingMesh = (Mesh)Instantiate(sourceMesh);
        skinnedMesh.sharedMesh = workingMesh;

        int vertexCount = sourceMesh.vertexCount;

        // Each attribute mesh must match the base vertex count; this check follows the mesh swap,
        // so a failure leaves the clone assigned but no weights or offsets loaded.
        for (int i = 0; i < attributeMeshes.Length; i++)
        {
            if (attributeMeshes[i].vertexCount != vertexCount)
            {
                Debug.LogError("Mesh " + i + " doesn't have the same number of vertices as the first mesh (" + attributeMeshes[i].vertexCount + "," + vertexCount + ")");
                return;
            }
        }


        // Both weight arrays get one zeroed slot per attribute.
        attributeProgress = new float[attributeMeshes.Length];
        attributeProgressTemp = new float[attributeMeshes.Length];

        expressions = new List<MorphExpression>();
        this.ClearMorphExpressions();

        // Both loaders check _cache first, so a key loaded earlier skips file access.
        if(this.LoadPrecalculatedBS && this.LoadBlendShapeBin()) 
        { 
            return; 
        }
        this.LoadBlendShape();
    }

    /// <summary>
    /// Linear search by exact name. An unknown name returns expressions[0], which is idle unless
    /// the list was edited directly. Under NoGfxToggle it returns an empty expression whose weight
    /// array is null.
    /// </summary>
    private MorphExpression GetExpressionByName(string name)
    {
        if (AdventureConfig.NoGfxToggle) { return new MorphExpression(); }

        for (int i = 0; i < expressions.Count; i++)
        {
            if (expressions[i].name == name)
            {
                return expressions[i];
            }
        }

        return expressions[0];
    }

    #region BLENDSHAPE BIN LOADER
    /// <summary>
    /// Binary layout in the platform's byte order: an int32 shape count, then per shape an int32
    /// vertex count and per vertex a 28-byte record of int32 index, three float position offsets
    /// and three float normal offsets. Example: shapes of 3 and 1 vertices take 4 + (4 + 84) + (4 +
    /// 28) = 124 bytes.
    /// </summary>
    private bool LoadBlendShapeBin()
    {
        int index = 0;
        int totalV = 0, vertshape = 0;

        if (_cache.ContainsKey(saveBSname)) { blendShapes = _cache[saveBSname]; return true; }

        // Load the file
        TextAsset asset = (TextAsset)Resources.Load("Morphs/BSbin_" + saveBSname);
        if (asset == null)
        {
            Debug.LogError("BlendShape binary data file not found!");
            return false;
        }
        byte[] data = asset.bytes;

        totalV = System.BitConverter.ToInt32(data, index);
        index += 4;

        // SetMorph indexes this by attribute, so the file needs at least attributeMeshes.Length
        // shapes.
        blendShapes = new BlendShapeMorph[totalV];

        if (!LoadNormals)
        {
            // Read the BlendShapes
            for (int i = 0; i < totalV; i++)
            {
                vertshape = System.BitConverter.ToInt32(data, index);
                index += 4;

                blendShapes[i].vertices = new BlendShapeVertexMorph[vertshape];

                for (int j = 0; j < vertshape; j++)
                {
                    blendShapes[i].vertices[j].originalIndex = System.BitConverter.ToInt32(data, index);
                    index += 4;

                    blendShapes[i].vertices[j].position.x = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].position.y = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].position.z = System.BitConverter.ToSingle(data, index);
                    // Skips the z float plus the three normal floats, 16 bytes, so reading stays
                    // aligned with the 28-byte record.
                    index += 4 * 4;
                }
            }
        }
        else
        {
            // Read the BlendShapes
            for (int i = 0; i < totalV; i++)
            {
                vertshape = System.BitConverter.ToInt32(data, index);
                index += 4;

                blendShapes[i].vertices = new BlendShapeVertexMorph[vertshape];

                for (int j = 0; j < vertshape; j++)
                {
                    blendShapes[i].vertices[j].originalIndex = System.BitConverter.ToInt32(data, index);
                    index += 4;

                    blendShapes[i].vertices[j].position.x = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].position.y = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].position.z = System.BitConverter.ToSingle(data, index);
                    index += 4;


                    blendShapes[i].vertices[j].normal.x = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].normal.y = System.BitConverter.ToSingle(data, index);
                    index += 4;
                    blendShapes[i].vertices[j].normal.z = System.BitConverter.ToSingle(data, index);
                    index += 4;
                }
            }
        }
        // Cached after a full read, so later instances with this key reuse the same array.
        _cache[saveBSname] = blendShapes;
        return true;
    }
    #endregion

    #region BLENDSHAPE XML LOADER
    /// <summary>
    /// Reads the same data from XML. Each child of the document's first node is one shape, and each
    /// of its children is one vertex with attributes I, px, py, pz, and nx, ny, nz when normals
    /// load. Convert parses these with the current culture, so the decimal format must match it.
    /// </summary>
    private bool LoadBlendShape()
    {
        if (_cache.ContainsKey(saveBSname)) { blendShapes = _cache[saveBSname]; return true; }

        // Load the file
        TextAsset asset = (TextAsset)Resources.Load("Morphs/BS_" + saveBSname);
        if (asset == null)
        {
            Debug.LogError("BlendShape data file not found!");
            return false;
        }
        XmlDocument XMLDoc = new XmlDocument();
        XMLDoc.LoadXml(asset.text);

        // FirstChild is used as the shape list, so the text must begin with that element; a
        // leading declaration or comment would be read as the list instead.
        XmlNode BlendShapes = XMLDoc.FirstChild;

        int n_BlendShapes = BlendShapes.ChildNodes.Count;
        blendShapes = new BlendShapeMorph[n_BlendShapes];
        XmlNode BlendShape;
        int n_Vertexs = 0;

        if (!LoadNormals)
        {
            // Read the BlendShapes
            for (int i = 0; i < n_BlendShapes; i++)
            {
                BlendShape = BlendShapes.ChildNodes[i];
                n_Vertexs = BlendShape.ChildNodes.Count;

                blendShapes[i].vertices = new BlendShapeVertexMorph[n_Vertexs];

                for (int j = 0; j < n_Vertexs; j++)
                {
                    blendShapes[i].vertices[j].originalIndex = Convert.ToInt32(BlendShape.ChildNodes[j].Attributes["I"].Value);
                    blendShapes[i].vertices[j].position.x = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["px"].Value);
                    blendShapes[i].vertices[j].position.y = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["py"].Value);
                    blendShapes[i].vertices[j].position.z = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["pz"].Value);
                }
            }
        }
        else
        {
            // Read the BlendShapes
            for (int i = 0; i < n_BlendShapes; i++)
            {
                BlendShape = BlendShapes.ChildNodes[i];
                n_Vertexs = BlendShape.ChildNodes.Count;

                blendShapes[i].vertices = new BlendShapeVertexMorph[n_Vertexs];

                for (int j = 0; j < n_Vertexs; j++)
                {
                    blendShapes[i].vertices[j].originalIndex = Convert.ToInt32(BlendShape.ChildNodes[j].Attributes["I"].Value);
                    blendShapes[i].vertices[j].position.x = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["px"].Value);
                    blendShapes[i].vertices[j].position.y = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["py"].Value);
                    blendShapes[i].vertices[j].position.z = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["pz"].Value);

                    blendShapes[i].vertices[j].normal.x = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["nx"].Value);
                    blendShapes[i].vertices[j].normal.y = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["ny"].Value);
                    blendShapes[i].vertices[j].normal.z = (float)Convert.ToDouble(BlendShape.ChildNodes[j].Attributes["nz"].Value);
                }
            }
        }
        _cache[saveBSname] = blendShapes;
        return true;
    }
    #endregion
    

    /// <summary>
    /// Copies the source vertices and normals, adds each attribute's offsets times its weight, and
    /// writes the result. Example: vertex 10 at (0, 1, 0) with offset (0, 0.2, 0) at weight 0.5
    /// becomes (0, 1.1, 0), and a second attribute moving it adds on top. Normals are summed the
    /// same way and not renormalized.
    /// </summary>
    public void SetMorph()
    {
        Vector3[] tv = sourceMesh.vertices;
        Vector3[] tn = sourceMesh.normals;

        for (int j = 0; j<attributeMeshes.Length; j++)
        {
            // Weights near zero are skipped; negative or above-1 weights are applied as given.
            if (!Mathf.Approximately(attributeProgress[j], 0f))
            {
                for (int i = 0; i < blendShapes[j].vertices.Length; i++)
                {
                    tv[blendShapes[j].vertices[i].originalIndex] += blendShapes[j].vertices[i].position * attributeProgress[j];
                }

                if (LoadNormals)
                {
                    for (int i = 0; i < blendShapes[j].vertices.Length; i++)
                    {
                        tn[blendShapes[j].vertices[i].originalIndex] += blendShapes[j].vertices[i].normal * attributeProgress[j];
                    }
                }
            }
        }

        workingMesh.vertices = tv;
        if (LoadNormals) workingMesh.normals = tn;
        // Bounds are recomputed so they match the moved vertices.
        workingMesh.RecalculateBounds();
    }

    #region Morph Expression setting
    /// <summary>
    /// Copies the weights into every expression with this name, element by element into its
    /// existing array, so a _last_expression or _next_expression holding that array sees the change
    /// at once. Returns true even when no name matched.
    /// </summary>
    public bool ModifyMorphExpression(string name, float[] attributeWeights)
    {
        if (attributeMeshes.Length != attributeWeights.Length)
        {
            Debug.LogError("ERROR Morph Expression " + name + ": different number of attributes!");
            return false;
        }
        else
        {
            if (expressions != null)
            {
                for (int i = 0; i < expressions.Count; i++)
                {
                    if (expressions[i].name == name)
                    {
                        for (int t = 0; t < expressions[i].attibutes.Length; t++)
                        {
                            expressions[i].attibutes[t] = attributeWeights[t];
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Rejects a length mismatch or a used name. The caller's array is stored, not copied, so later
    /// changes to it change the expression. Returns true without adding when expressions is null.
    /// </summary>
    public bool AddMorphExpression(string name, float[] attributeWeights)
    {
        if (attributeMeshes.Length != attributeWeights.Length)
        {
            Debug.LogError("ERROR Morph Expression " + name + ": different number of attributes!");
            return false;
        }
        else
        {
            if (expressions != null)
            {
                for(int i=0;i<expressions.Count;i++){
                    if (expressions[i].name == name)
                    {
                        Debug.LogWarning("Morph Expression name ("+name+") already used!");
                        return false;
                    }
                }
                MorphExpression expr = new MorphExpression();
                expr.attibutes = attributeWeights;
                expr.name = name;
                expressions.Add(expr);
            }
        }
        return true;
    }

    /// <summary>
    /// Removes the first entry with this name; the idle guard keeps the fallback entry in place.
    /// Unknown names do nothing.
    /// </summary>
    public void RemoveMorphExpression(string name)
    {
        if (name == "idle") { Debug.LogWarning("Can't remove defualt idle expession."); return; }
        for (int i = 0; i < expressions.Count; i++)
        {
            if (expressions[i].name == name)
            {
                expressions.Remove(expressions[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Resets to a single all-zero idle expression sized to attributeMeshes; a blend in progress
    /// keeps running, now from idle to idle.
    /// </summary>
    public void ClearMorphExpressions()
    {
        expressions.Clear();
        MorphExpression idleExpression = new MorphExpression();
        idleExpression.name = "idle";
        idleExpression.attibutes = new float[attributeMeshes.Length];
        expressions.Add(idleExpression);
        _last_expression = expressions[0];
        _next_expression = expressions[0];
    }
    #endregion

    /// <summary>
    /// Starts a blend from _last_expression, the last completed target, toward the named one;
    /// Update advances it. Example: blendtime 0.5 gives speed 2, so the blend takes half a second.
    /// A blendtime of 0 gives infinite speed, so the next Update jumps to the target.
    /// </summary>
    public void PerformExpression(string name,float blendtime)
    {
        _next_expression = GetExpressionByName(name);
        _stepExpr = 0f;
        _speedBlend = 1f / blendtime;
        _performExpr = true;
    }

    /// <summary>
    /// Fills attributeProgressTemp with weights lerped between the blend ends, leaving
    /// attributeProgress alone.
    /// </summary>
    private void BlendExpressions(float lerpstep)
    {
        for (int i = 0; i < attributeProgressTemp.Length; i++)
        {
            attributeProgressTemp[i] = Mathf.Lerp(_last_expression.attibutes[i], _next_expression.attibutes[i], lerpstep);
        }
    }

    #region Talk Methods

    public void EnableLabial(bool val) { enableLabial = val; }

    public bool LabialIsEnabled() { return enableLabial; }

    public void ForceDisableLabial(bool val) { forceDisableLabial = val; }

    public bool LabialIsForcedDisabled() { return forceDisableLabial; }

    public void SetLabialIntensity(float intensity)
    {
        _labialIntensity = intensity;
    }

    public float GetLabialIntensity()
    {
        return _labialIntensity;
    }

    /// <summary>
    /// Each call moves the mouth weights by tb = deltaTime / timeblend: the chosen slot rises by tb
    /// * _labialIntensity, the others fall by tb, and all are clamped to [0, _labialIntensity].
    /// Example: timeblend 0.2 at 50 fps gives tb 0.1, so with intensity 1 the chosen slot reaches 1
    /// after 10 calls (0.2 s). A vocal outside 0-4 makes every slot fall.
    /// </summary>
    private void SetLabial(int vocal, float timeblend)
    {
        float tb = Time.deltaTime / timeblend;
        float[] wv = new float[] { -tb, -tb, -tb, -tb, -tb };
        if (vocal >= 0 && vocal < 5)
        {
            // Multiplying by -intensity turns this slot's -tb into +tb * intensity.
            wv[vocal] *= -_labialIntensity;
        }

        _labial_blendweights[0] += wv[0];
        _labial_blendweights[1] += wv[1];
        _labial_blendweights[2] += wv[2];
        _labial_blendweights[3] += wv[3];
        _labial_blendweights[4] += wv[4];

        _labial_blendweights[0] = Mathf.Clamp(_labial_blendweights[0], 0, _labialIntensity);
        _labial_blendweights[1] = Mathf.Clamp(_labial_blendweights[1], 0, _labialIntensity);
        _labial_blendweights[2] = Mathf.Clamp(_labial_blendweights[2], 0, _labialIntensity);
        _labial_blendweights[3] = Mathf.Clamp(_labial_blendweights[3], 0, _labialIntensity);
        _labial_blendweights[4] = Mathf.Clamp(_labial_blendweights[4], 0, _labialIntensity);
    }

    public void SetTimeBlendLabial(float timeblend)
    {
        timeBlendLabial = timeblend;
    }

    public float GetTimeBlendLabial()
    {
        return timeBlendLabial;
    }
    #endregion

    #region Blink Methods
    /// <summary>
    /// Steps the blink: open raises the weight to 1, stay holds it for _timestayBlink seconds,
    /// close lowers it to 0, and end stops. Overshoot past 1 or 0 is clamped on the transition
    /// frame. Update is the only caller, and only after Blink has checked closedeyes_blendshape.
    /// </summary>
    private void SetBlink()
    {
        if (AdventureConfig.NoGfxToggle) { return; }

        switch (_blinkstatus)
        {
            case statusblink.open:// Open to close
                _weightblink += Time.deltaTime * _speedBlink;
                if (_weightblink > 1f)
                {
                    _blinkstatus = statusblink.stay;
                    _timerblink = 0f;
                    _weightblink = 1f;
                }
                break;
            case statusblink.stay:// Stay with eyes closed
                _timerblink += Time.deltaTime;
                _weightblink = 1f;
                if (_timerblink > _timestayBlink)
                {
                    _blinkstatus = statusblink.close;
                }
                break;
            case statusblink.close:// Close to open
                _weightblink -= Time.deltaTime * _speedBlink;
                if (_weightblink < 0f)
                {
                    _blinkstatus = statusblink.end;
                    _weightblink = 0f;
                }
                break;
            default:
                break;
        }

        //closedeyes_blendshape es el blendshape de ojos cerrados
        if (_last_expression.attibutes[closedeyes_blendshape] <= _weightblink)
        {
            // Written only when the blink weight reaches the expression's own eyes-closed value,
            // so a blink never opens eyes the expression keeps more closed.
            attributeProgress[closedeyes_blendshape] = _weightblink;
        }
        // On the end frame, the weight just written is pushed to the mesh here.
        if (_blinkstatus == statusblink.end)
        {
            SetMorph();
        }
    }

    /// <summary>
    /// Starts a blink only when none is running and an eyes-closed index is set; other calls are
    /// ignored. timeblend is floored at 0.03 s and sets the speed of both closing and opening.
    /// Example: timeblend 0.1 and timestay 0.5 close the eyes in 0.1 s, hold them 0.5 s and reopen
    /// them in 0.1 s.
    /// </summary>
    public void Blink(float timeblend, float timestay)
    {
        if (_blinkstatus != statusblink.end) { return;}
        if (closedeyes_blendshape != -1)
        {
            if (timeblend <= 0.03f) { timeblend = 0.03f; }
            _speedBlink = 1f / timeblend;
            _timestayBlink = timestay;

            _timerblink = 0f;
            _weightblink = 0f;
            _blinkstatus = statusblink.open;
        }
    }
    #endregion

    /// <summary>
    /// end is the resting state that Blink waits for before starting again.
    /// </summary>
    private enum statusblink
    {
        open,
        stay,
        close,
        end
    }

    /// <summary>
    /// Seconds since the last spectrum sample while labial is on, reset after each sample.
    /// </summary>
    private float _t_camp = 0;

    /// <summary>
    /// Mean spectrum magnitude of channel 0 between two frequencies. The frequencies are clamped to
    /// [20, fMax] with fHigh at least fLow, then mapped to bins linearly. Example: 200-800 Hz maps
    /// to bins floor(2.13) = 2 to floor(8.53) = 8, and the result is the mean of those 7 bins.
    /// </summary>
    private float BandVol(float fLow, float fHigh)
    {
        fLow = Mathf.Clamp(fLow, 20, fMax);
        fHigh = Mathf.Clamp(fHigh, fLow, fMax);

        // get the fft
        talk_audio.GetSpectrumData(freqData, 0, FFTWindow.BlackmanHarris);

        int n1 = (int)Mathf.Floor(fLow * nSamples / fMax);
        int n2 = (int)Mathf.Floor(fHigh * nSamples / fMax);
        float sum = 0;
        // average the volumes of frequencies fLow to fHigh
        for (int i = n1; i <= n2; i++)
        {
            sum += freqData[i];
        }

        return sum / (n2 - n1 + 1);
    }

    /// <summary>
    /// Selects the mouth slot to drive; the next audio sample in Update overwrites it.
    /// </summary>
    public void SetCurrentVocal(int vocal)
    {
        currentVocal = vocal;
    }

    /// <summary>
    /// Copies of this struct share one weight array, so an edit through any copy shows in all of
    /// them.
    /// </summary>
    public struct MorphExpression
    {
        public string name;
        public float[] attibutes;
    }

    /// <summary>
    /// With audio stopped and labial off, Update makes the mouth weights decay over the following
    /// frames.
    /// </summary>
    public void StopTalk()
    {
        talk_audio.Stop();
        this.enableLabial = false;
    }

    /// <summary>
    /// Also freezes all animation, since Update returns while _pauseTalk is set.
    /// </summary>
    public void PauseTalk()
    {
        _pauseTalk = true;
        talk_audio.Pause();
    }

    public void ResumeTalk()
    {
        _pauseTalk = false;
        talk_audio.Play();
    }

    /// <summary>
    /// Setting _talking makes the next Update restore the base mouth weights before it adds new
    /// ones.
    /// </summary>
    public void Talk(AudioClip clip)
    {
        talk_audio.clip = clip;
        talk_audio.Play();

        this.enableLabial = true;
        _talking = true;
    }

    /// <summary>
    /// Reflects the last Update, including the timeBlendLabial window after audio stops, so it can
    /// stay true briefly after playback ends.
    /// </summary>
    public bool IsTalking()
    {
        return _talking;
    }

    public bool IsTalkAudioPlaying()
    {
        if (talk_audio != null) { return talk_audio.isPlaying; }
        
        return false;
    }

    float _lastTimeTalk = 0;
    /// <summary>
    /// Order matters: the expression blend or base mouth reset comes first, then labial weights are
    /// added, then the blink, then at most one SetMorph.
    /// </summary>
    public void Update ()
    {
        if (AdventureConfig.NoGfxToggle) { return; }
        if (_pauseTalk) { return; }

        bool refresh = false;

        // expression
        if (_performExpr)
        {
            _stepExpr += Time.deltaTime * _speedBlend;
            // On completion the target becomes the new start before the lerp below, which then
            // gives the target weights exactly.
            if (_stepExpr > 1f)
            {
                _stepExpr = 1f;
                _last_expression = _next_expression;
                _performExpr = false;
            }

            for (int i = 0; i < attributeProgress.Length; i++)
            {
                attributeProgress[i] = Mathf.Lerp(_last_expression.attibutes[i], _next_expression.attibutes[i], _stepExpr);
            }

            refresh = true;	// expression changed
        }
        else if (_talking && attributeProgress != null)
        {
            // Labial weights are added every talking frame, so the mouth weights are reset to the
            // target's base values first; without this they would grow each frame. During a blend,
            // the lerp above already overwrites them.
            this.attributeProgress[this.labial_blendshapeA] = _next_expression.attibutes[this.labial_blendshapeA];
            this.attributeProgress[this.labial_blendshapeE] = _next_expression.attibutes[this.labial_blendshapeE];
            this.attributeProgress[this.labial_blendshapeI] = _next_expression.attibutes[this.labial_blendshapeI];
            this.attributeProgress[this.labial_blendshapeO] = _next_expression.attibutes[this.labial_blendshapeO];
            this.attributeProgress[this.labial_blendshapeU] = _next_expression.attibutes[this.labial_blendshapeU];
        }

        // Recomputed below for this frame.
        _talking = false;


        // labial
        if (this.enableLabial && !this.forceDisableLabial)
        {
            if (this.talk_audio == null)
            {
                Debug.Log(this.gameObject);
            }

            if (this.talk_audio.isPlaying)
            {
                bool capture = false;
                _t_camp += Time.deltaTime;
                // The spectrum is sampled every half timeBlendLabial (0.1 s with the default 0.2),
                // and the chosen slot is held between samples.
                if(_t_camp > this.timeBlendLabial*.5f)
                {
                    capture = true;
                    _t_camp = 0;
                }
                if (capture)
                {
                    float vol = this.BandVol(200, 800);

                    // Loudness picks the slot: below 0.001 counts as silence and turns labial off;
                    // above 0.04 gives 1, above 0.03 gives 4, above 0.02 gives 0, above 0.01 gives
                    // 3, and anything else gives 2. Example: 0.025 gives slot 0, which drives
                    // labial_blendshapeA.
                    if (vol < 0.001f) { this.enableLabial = false; }
                    else if (vol > 0.04f) { this.currentVocal = 1; }
                    else if (vol > 0.03f) { this.currentVocal = 4; }
                    else if (vol > 0.02f) { this.currentVocal = 0; }
                    else if (vol > 0.01f) { this.currentVocal = 3; }
                    else { this.currentVocal = 2; }
                }
                // Marks the last audible frame for the decay window below.
                _lastTimeTalk = Time.time;
                refresh = true;
            }
            else
            {
                // Playback has ended, so labial turns off; SetLabial below still runs this frame.
                this.enableLabial = false;
            }

            this.SetLabial(currentVocal, this.timeBlendLabial);
            _talking = true;
        }
        else
        {
            // While labial is off, playing audio is checked every frame, and enough loudness turns
            // labial back on at slot 0 and restarts the sampling timer. A forced disable still
            // wins, since the branch above also tests it.
            if (this.talk_audio.isPlaying)
            {
                if (this.BandVol(200, 800) > 0.001f) { this.currentVocal = 0; this.enableLabial = true; _t_camp=0; }
                _lastTimeTalk = Time.time;
                refresh = true;
                _talking = true;
            }

            // All mouth weights fall while labial is off.
            this.SetLabial(-1, this.timeBlendLabial);
        }

        // Keeps refreshing for timeBlendLabial seconds after the last audible frame. A weight at
        // intensity 1 falls by deltaTime / timeBlendLabial per frame and reaches 0 in that same
        // time, so the mouth closes smoothly before updates stop.
        if (Time.time - _lastTimeTalk <= this.timeBlendLabial) { refresh = true; _talking = true; }

        if (_talking)
        {
            // Mouth weights are added on top of the base values, which the next talking frame
            // restores before adding again.
            attributeProgress[this.labial_blendshapeA] += _labial_blendweights[0];
            attributeProgress[this.labial_blendshapeE] += _labial_blendweights[1];
            attributeProgress[this.labial_blendshapeI] += _labial_blendweights[2];
            attributeProgress[this.labial_blendshapeO] += _labial_blendweights[3];
            attributeProgress[this.labial_blendshapeU] += _labial_blendweights[4];
        }

        // The blink runs last, so its eyes-closed weight lands after the expression and mouth
        // weights.
        if (_blinkstatus != statusblink.end)
        {
            SetBlink();
            refresh = true;
        }

        // The mesh is rebuilt at most once per frame, and not at all when nothing changed.
        if (refresh)
        {
            SetMorph();
        }
    }

}
