/*
 * Holds per-build settings as a ScriptableObject reached through the static accessor a. It loads
 * the SettingData resource once and, if that is absent, falls back to a new in-memory instance
 * with the field defaults. ServerURL turns the selected UrlType into a host and port string.
 */
using UnityEngine;

[System.Serializable]
public class Config : ScriptableObject
{
	public enum UrlType {
        Dev,
		QA,
        Stage,
		Live,
        Park,
        Valvovan,
        Beldelia,
        JSL,
        Qualato
    }

    public const string AWS_S3 = "https://cdn.example/";
	
	private static Config instance;
	
	[SerializeField]
	public UrlType urlType;
	public string CustomID;
	public string DeepLinkTest;
    public bool IsLoadLocalBundle;
    public bool IsUseDebugging;
    public bool IsSoundDebug;
    public bool IsProgressiveDebug;

    public int LiveAssetVesion = 4;
    
    /// <summary>
    /// HideInInspector only hides the field in the editor; as a public field it is still serialized
    /// with the asset.
    /// </summary>
    [HideInInspector]
    public string AssetURL;

	
    public static Config a {
		get {
			if (instance == null) {
				// Loaded once and then cached. The fallback created below is never saved as an
				// asset, so its values are the field defaults, such as 4 for LiveAssetVesion.
				instance = Resources.Load("SettingData") as Config;

				if (instance == null) {
                    Debug.Log("Create SettingData");
                    instance = ScriptableObject.CreateInstance<Config>();
				}
			}

			return instance;
		}
	}
    
    public string ServerURL {
		get {			
			switch (urlType) {
                case UrlType.Dev        : return "192.168.0.173:5055"; 
                case UrlType.QA         : return "203.0.113.10:5055";
                case UrlType.Stage      : return "203.0.113.11:5055";                
                case UrlType.Live       : return "203.0.113.12:5055";                
                case UrlType.Park       : return "192.168.0.210:5055";
                case UrlType.Valvovan     : return "192.168.0.177:5055";
                case UrlType.Beldelia     : return "192.168.0.118:5055";
                case UrlType.JSL        : return "192.168.0.122:5055";
                case UrlType.Qualato      : return "192.168.0.210:5055";
            }
            // Reached only for a UrlType value outside the declared members, such as a cast
            // integer.
            return null;
		}
	}
}
