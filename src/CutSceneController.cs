/*
 * Drives a cut-scene sequence. At Start it reads a CSV of subtitle text, using a German or French
 * variant when the device language matches, and fills each entry of Scenes with DisplayText
 * entries. Update then shows the scenes one at a time: it waits for each CutScene to report it is
 * finished, then hides it, clears the heads-up text and moves Index on. Once Index passes the last
 * scene or skip is set, the load screen is shown and the buttons are hidden. fadeInCompletion then
 * picks the level to load next.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// One subtitle line and its duration, each filled from one field of a pair of CSV fields.
/// </summary>
[System.Serializable]
public class DisplayText
{
	public string theText;
	public float duration;

}



public class CutSceneController : MonoBehaviour 
{
	
	public GameObject buttonController;
	
	public GameObject loadScreen;
	public string nextLevelLoad;
	public string packageDownloader;
	
	public TextAsset CutSceneFile;
	public GameObject[] Scenes;
	
	/// <summary>
	/// Latches after the end-of-sequence switch in Update, so the load screen is shown and the
	/// buttons hidden only once.
	/// </summary>
	private bool bDone=false;
	public bool skip=false;
	public int Index=0;
	
	public SpriteTextlLocalized LoaderText;
	
	public bool skipDownload=false;

	void Start () 
	{
		ReadCutSceneCSV();
		
		GameObject Loader = GameObject.Find("Strings_Loader");
		if(Loader != null)
		{
			LoaderText = Loader.GetComponent<SpriteTextlLocalized>();
		}
	}
	
	/// <summary>
	/// Language variants are looked up in Resources under CutSceneFile's name with a "de_" or "fr_"
	/// prefix, so those assets must exist there; any other language uses CutSceneFile itself.
	/// </summary>
	private TextAsset getLanguage()
	{
		TextAsset file = null;
		if (Utils.IsGerman()) 
		{
			string newFileName = "de_" + CutSceneFile.name;
			file = (TextAsset)Resources.Load(newFileName, typeof(TextAsset));
		}
		else if (Utils.IsFrench()) 
		{
			string newFileName = "fr_" + CutSceneFile.name;
			file = (TextAsset)Resources.Load(newFileName, typeof(TextAsset));
		}
		else
		{
			file = CutSceneFile;
		}
		
		return file;
	}
	
	private void ReadCutSceneCSV() 
	{
		//get object
		StringReader reader = new StringReader(getLanguage().text);
		
		int iTotalLines = 0;
		string line = string.Empty;
		while (( line = reader.ReadLine() ) != null) 
		{		
			ArrayList textLine = CSVParser.ParseLine(line);
			
			// Row 0 is a header and is never parsed. Every later row, even one skipped for having
			// fewer than three fields, still advances iTotalLines, so CSV row n always fills
			// Scenes[n-1].
			if( (iTotalLines != 0) && (textLine.Count >= 3) )
			{
				// Counts fields up to the first empty one. Column 0 is not used as text and the
				// rest are read as text,duration pairs: 6 filled fields give (6-1)/2 = 2 pairs
				// from columns 1-2 and 3-4, and an unpaired last field is dropped.
				int goodLineSize = 0;
				foreach(string s in textLine)
				{
					if (s == null || s.Length == 0)
					{	
						break;
					}
					++goodLineSize;
				}
				
				
				Debug.Log("numGoodLines" + goodLineSize);
				int numDisplayText = (goodLineSize-1)/2;
				Debug.Log("numDisplayText" + numDisplayText);
				
				
				CutScene cs = Scenes[iTotalLines-1].GetComponent<CutScene>();
				cs.theText = new DisplayText[numDisplayText];
				


				for(int i = 0; i < numDisplayText; ++i)
				{
					int textIndex = 1 + (i*2);
					Debug.Log("textLine" + textIndex);
					int durationIndex = textIndex + 1;
					
					cs.theText[i] = new DisplayText();
					cs.theText[i].theText = (string)textLine[textIndex];
					string s = (string)textLine[durationIndex];
					// Invariant culture keeps "1.5" read as one and a half whatever the device
					// locale, which matters because German and French locales use a comma as the
					// decimal separator.
					cs.theText[i].duration = (float)Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
				
			++iTotalLines;

		}
		

	}
	
        
	
		
	/// <summary>
	/// Forwards to the current scene only while Index is inside Scenes, so calls after the last
	/// scene do nothing.
	/// </summary>
	private void Next()
	{
		if (Index>= 0 && Index < Scenes.Length)
		{			
			Scenes[Index].GetComponent<CutScene>().Next();
		}
	}
	
	/// <summary>
	/// Only raises the flag; Update ends the sequence on its next frame.
	/// </summary>
	private void Skip()
	{
		skip = true;
	}
	
	void Awake()
	{	
		EtceteraAndroid.hideProgressDialog();
		buttonController.GetComponent<ShowHide>().Show(true,true);
		
	}
	


	void Update () 
	{
		bool humpty = false;
		if (!humpty)
		{		
			if (bDone)
			{
			}
			else if ( Index >= Scenes.Length || skip)
			{			
				loadScreen.GetComponent<ShowHide>().Show(true,true); 
				buttonController.GetComponent<ShowHide>().Hide(true,true);
				bDone = true;
				
			}
			else 
			{		
				// A scene that is not yet visible is shown first; only on later frames, once it is
				// visible, is it polled for completion.
				if (!Scenes[Index].GetComponent<ShowHide>().Visible)
				{	
					Scenes[Index].GetComponent<CutScene>().Show();			    
				}
				else
				{
					if (Scenes[Index].GetComponent<CutScene>().IsFinished())
					{
						Scenes[Index].GetComponent<CutScene>().Hide();
						++Index;
						
						HeadsUpText.instance.ClearText();
					}
				}					
			}
		}
		
	
	}
	
	public void fadeInCompletion()
	{
		Debug.Log("Getting ready to load level");
		// In the loader level, without a skipped download, nextLevelLoad is loaded only when the
		// streamed-levels bundle is already cached at the checked version; otherwise the
		// downloader scene is loaded. All other cases show a progress dialog and load
		// nextLevelLoad directly.
		if (Application.loadedLevelName == "loader" && !skipDownload) //Did they skip the long load
		{
			if (Caching.IsVersionCached("http://cdn.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 2))
			{
				WWW myWWW = WWW.LoadFromCacheOrDownload(
				"http://cdn.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 2
				);				
				Application.LoadLevel(nextLevelLoad);
			}
			else
			{
				Application.LoadLevel(packageDownloader);
			}
		}
		else
		{
			EtceteraAndroid.showProgressDialog("Loading", "Loading Level...");
			Application.LoadLevel(nextLevelLoad);
		}
	}
}
