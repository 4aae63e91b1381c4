/*
 * Reads a character description from a Resources text asset under Characters/ and keeps its name,
 * prefab, expression names and animation names for the getters. Start calls Init, which looks up
 * the morph and skeletal managers on the same object and then parses the XML. The root's children
 * are read by position: the first holds expressions with weight children, the second animations,
 * the third looping animations. Expression weights are passed to SkinnedMeshMorphManager when it
 * is present.
 */
using UnityEngine;

public class CharacterViewManager : MonoBehaviour {
	
	public string xml = string.Empty;
	
	private string namecharacter = string.Empty;
	private string nameprefab = string.Empty;
	private string[] char_animations;
	private string[] char_expressions;
	private float[] w;
	
	private SkinnedMeshMorphManager	SMMM;
	private SkeletalAnimationManager SKAM;
	
	void Start () {
		Init ();
	}
	
	public void	Init()
	{
		SMMM = this.gameObject.GetComponent<SkinnedMeshMorphManager>();
		if(SMMM == null) {
			Debug.LogWarning("Missing SkinnedMeshMorphManager component");
		}
		
		SKAM = this.gameObject.GetComponent<SkeletalAnimationManager>();
		if(SKAM == null) {
			Debug.LogWarning("Missing SkeletaAnimationManager component");
		}
		
		// A missing asset returns false and leaves every field at its empty or null value.
		if(!LoadXml())
		{
			Debug.LogError("Xml character not found!");
		}
	}
	
	public string GetNameCharacter()
	{
		return namecharacter;
	}
	
	public string GetNamePrefab()
	{
		return nameprefab;
	}
	
	public string[] GetCharExpressions()
	{
		return char_expressions;
	}
	
	public string[] GetCharAnimations()
	{
		return char_animations;
	}
	
	private bool LoadXml()
	{
		System.Xml.XmlDocument	_xmldoc = null;
		string _namefile = "Characters/"+xml;
		TextAsset _myxml = (TextAsset)Resources.Load(_namefile);
		if(_myxml == null)
		{
			return false;
		}
		_xmldoc = new System.Xml.XmlDocument();
		// A null resolver stops the parser from fetching any external resources the XML refers to.
		_xmldoc.XmlResolver = null;
		_xmldoc.LoadXml(_myxml.text);
		
		System.Xml.XmlNode _root = _xmldoc.DocumentElement;

		namecharacter = _root.Attributes["name"].Value;
		nameprefab = _root.Attributes["prefab"].Value;

		//search Expressions count
		int	_exprcount = _root.ChildNodes[0].ChildNodes.Count;
		//Initialize
		char_expressions = new string[_exprcount+1];
		// Slot 0 is always idle, so file expressions shift by one; two expressions give idle,
		// first, second.
		char_expressions[0] = "idle";
		
		//Get Expression elements from file
		for(int i = 0; i < _exprcount; i++)
		{
			string	_nameexpr = _root.ChildNodes[0].ChildNodes[i].Attributes["name"].Value;
			char_expressions[i+1]= _nameexpr;
			int _idcount = _root.ChildNodes[0].ChildNodes[i].ChildNodes.Count;
			// An expression with no weight children is still listed but never sent to the morph
			// manager.
			if(_idcount>0)
			{
				// A new array per expression, so each AddMorphExpression call gets its own
				// weights.
				w	= new float[_idcount];
				for(int j=0; j < _idcount; j++)
				{
					// Invariant culture makes "0.5" parse the same regardless of system locale.
					w[j] = (float)System.Convert.ToDouble(_root.ChildNodes[0].ChildNodes[i].ChildNodes[j].Attributes["w"].Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				if(SMMM!=null)
					SMMM.AddMorphExpression(_nameexpr,w);
			}
		}
		
		int _animcount = _root.ChildNodes[1].ChildNodes.Count;
		int _loopanimcount = _root.ChildNodes[2].ChildNodes.Count;

		int _totanim = _animcount + _loopanimcount ;
		
		char_animations = new string[_totanim];
		
		for(int i = 0; i < _root.ChildNodes[1].ChildNodes.Count; i++)
		{
			char_animations[i] = _root.ChildNodes[1].ChildNodes[i].Attributes["name"].Value;
		}
		
		for(int i = 0; i < _root.ChildNodes[2].ChildNodes.Count; i++)
		{
			// Looping names follow the regular ones; with three regular and two looping, the
			// looping names land at indexes 3 and 4.
			char_animations[i+_animcount] = _root.ChildNodes[2].ChildNodes[i].Attributes["name"].Value;
		}
		return true;
	}
}
