using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot]
public class SubVersioningDef {
	
	static SubVersioningDef _instance;
	
	[XmlAttribute]
	public string SelectedID;

	[XmlArray("SubVersions"), XmlArrayItem("SubVersionDef")]
	public SubVersionDef[] SubVersions;

	
	[XmlIgnoreAttribute]
	Dictionary<string,SubVersionDef> SubVersionsByID = new Dictionary<string,SubVersionDef>();

	[XmlIgnoreAttribute]
	SubVersionDef SelectedVersion;
	
	public static SubVersioningDef Self {
		get {
			if(_instance == null){
				XMLLoader l = new XMLLoader();
				_instance = l.Load<SubVersioningDef>("subVersions");
				_instance.Initialize();
			}
			return _instance;
		}
	}
	public static SubVersionDef CurrentVersion {
		get {
			return SubVersioningDef.Self.SelectedVersion;
		}
	}
        
	public void Initialize()
	{
		foreach(SubVersionDef s in SubVersions)
		{
			SubVersionsByID[s.ID] = s;
		}
		Select(SelectedID);
		
	}
	
	public void Save() {
	}

	public bool IsCurrent(string subVersionID){
		return (SelectedID == subVersionID);		
	}

	public void Select(string subVersionID)
	{
		SelectedID = subVersionID;
		SelectedVersion = SubVersionsByID[SelectedID];
	}
	
	public static bool IsAmazon {
		get{
			return SubVersioningDef.CurrentVersion.ID.Contains("AMAZON");
		}
	}
	
	public static bool IsGooglePlay {
		get{
			return SubVersioningDef.CurrentVersion.Tags.Contains("GOOGLEPLAY");
		}
	}
	

}








// /////////////////////////////

public class SubVersionDef
{
	[XmlAttribute]
	public string ID;
	
	//Titolo visualizzato nello store
	[XmlElement]
	public string ProductName;

	//Se true mostra solo un tot di slot e appare un indicatore sulla slot bar
	[XmlElement]
	public bool Serial;

	[XmlElement]
	public bool DemoVersion;
	
	[XmlElement]
	public bool LockedDemoVersion;
	
	//status bar dell'apk
	[XmlElement]
	public bool AdMob;
	
	[XmlElement]
	public string AdMobID;
	
	//Non mostra le immagini!
	[XmlElement]
	public bool NoGfx;
	//scene che non mostrano le immagini
	[XmlElement]
	public string NoGfxScenes;

	//Cartella concatenata ai path nei report, tutti gli oggetti filtrati quella cartella sono nascosti
	[XmlElement]
	public string DefaultDetailsFolder;
	
	[XmlElement]
	public bool HD;
	
	[XmlElement]
	public bool PostProcess;
	//per ora lo sblocco è a prescindere della versione
	//stralingue avrà numero infiniti di lingue bloccate
	//per il reader
	[XmlElement]
	public string Localization_Dubbing;

	[XmlElement]
	public string Localization_Text;
	
	[XmlElement]
	public string Localization_Reader;
	
	/**
	Generico per lo shop dell'applicazione, lista di base per la versione demo
	quando sarà acquistata l'avventura completa la demo perde valore
	*/
	[XmlElement]
	public string DemoVersion_BaseLangs;
	
	//Usato in Xcode
	[XmlElement]
	public string BundleID;
	
	[XmlElement]
	public int IOSTargetDevice;
	
	[XmlElement]
	public int IOSTargetResolution;

	//Solo per appstore, ObjC ritorna un receipt (signature, nonce, date) assieme al bundleID e alla versione
	[XmlElement]
	public bool MacStoreValidation;
	
	//Lista dei prodotti acquistabili in formato testuale
	[XmlElement]
	public string InAppProducts;
	
	//Key per l'autorizzazione di amazon e play store
	[XmlElement]
	public string AndroidKey;
	
	//Key per le LVL
	[XmlElement]
	public string AndroidLVLKey;

	[XmlElement]
	public string Tags = string.Empty;

	[XmlElement]
	public string MenuVersion;
	
	[XmlElement]
	public int GodHelpMode;

	[XmlElement]
	public int SaveSlotsQty = 10;
	
	[XmlElement]
	public bool EasyMode = true;
	
	[XmlElement]
	public int ParentalMode;
	
	[XmlElement]
	public bool Steam;
	
	[XmlElement]
	public string AUTH_ProductChar;
	
	[XmlElement]
	public string AUTH_ProductCode;
	
	[XmlElement]
	public string AUTH_ProductVersion;
	
	[XmlElement]
	public string AUTH_ProductKey;
}
