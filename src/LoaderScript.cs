using UnityEngine;

public class LoaderScript : MonoBehaviour {

	/// <summary>
	/// Target scene, set by LoadLevel before the loading scene opens; Start reads it.
	/// </summary>
	public static int scene = -1;
	public static int lastScene = -1;
	
	//	System Properties
	bool load;

	//	Gui Properties
	public GUIWrapper loadText;
	string loadMSG;
	
	float startTime;
	
	public float pause = 1.0f;

	AsyncOperation ao;

	void Awake()
	{
		
	}

	void Start () {
		// Assets are unloaded and a collection is forced before the async load begins.
		Debug.Log("LoaderScript Start!");
		
		//	Remove unused assets references first
		Resources.UnloadUnusedAssets();

		//	Force Clean Memory now
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		
		Debug.Log("GC finished");
	
		//	GetLanguage Messages
		loadMSG = Messages.localize(MESSAGE.LOADING);
		
		//	Display Loading
		loadText.SetText = loadMSG;

		//	System Start loading Area
		load = true;

		//	Asynchronous Load Area
		ao = Application.LoadLevelAsync(scene);
		
		startTime = Time.time;
	}
	
	void OnLevelWasLoaded(int level)
	{
		Debug.Log("Level " + level + " was loaded!");
	}

	// Update is called once per frame
	void Update () {
		float pTime = Time.time - startTime;

		if(ao != null)
		{
			// The progress text updates until the pause has passed and loading is done.
			if(pTime >= pause && ao.isDone)
			{
			}
			else
			{
				loadText.SetText = loadMSG + (ao.progress * 100).ToString("F1") + "%";
			}
		}
	}
	
	public static void LoadLevel(int _scene, bool loadScreen)
	{
		// The previous target is kept before being overwritten.
		LoaderScript.lastScene = LoaderScript.scene;
		LoaderScript.scene = _scene;

		// With loadScreen, the loader scene opens first and loads scene itself.
		if(loadScreen)
			Application.LoadLevel((int)SCENES.LOAD);
		else
			Application.LoadLevel(scene);
	}
	
}
