/*
 * Downloads a bundle of streamed levels and shows free drive space. Once proccedToDownload sets
 * bDownloading, each frame updates the progress bar and percentage. An error shows an alert and
 * stops polling, success loads the title scene, and loss of connection shows one alert until the
 * network returns.
 */
using UnityEngine;

/*! \brief Simple script for loading levels when they are ready via a WWW object
 * 
 */
public class sideLoader : MonoBehaviour
{
	
    public SpriteText progressPercentage;
    public UIProgressBar progressBar;
	public ShowHide infoBox;
    public bool bDownloading;
	public SpriteText availableSpace;
	
    private WWW download;
	private bool bAlerted;

    // Use this for initialization
	void Start()
	{
		// The request starts here whatever bDownloading is; passing version 2 lets a cached copy
		// of that version be reused.
		download = WWW.LoadFromCacheOrDownload("http://cdn.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 2);
		
		//attempt display space free info
		var drives = System.IO.DriveInfo.GetDrives();
		
		foreach (var drive in drives)
		{
		    Debug.Log((drive.AvailableFreeSpace / 1024 / 1024));
			
			// Each drive overwrites the label, so it ends showing the last drive's free megabytes
			// (bytes / 1024 / 1024).
			availableSpace.Text = (drive.AvailableFreeSpace / 1024 / 1024).ToString();
		}
	}
	
	private void Update()
	{
		if (bDownloading)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				bAlerted = false;
				if (!download.isDone)
				{
					progressBar.Value = download.progress;
					float percent = download.progress * 100;
					// The cast truncates, so a progress of 0.987 shows as 98.
					int natural = (int)percent;
					progressPercentage.Text = (natural).ToString();
				}
				else if (download.error != null)
				{
					EtceteraAndroid.showAlert ("Download Failed", "The download could not be completed: " + download.error, "OK");
					bDownloading = false;
				}
				else
				{
					Application.LoadLevel("title");
				}
			}
			else if (!bAlerted)
			{
				EtceteraAndroid.showAlert ("No Internet", "Your device is currently not connected to a network. Please connect to proceed with download", "OK");
				bAlerted = true;
			}
		}
	}
	
	private void displayInfo()
	{
	}
	
	private void proccedToDownload()
	{
       bDownloading = true;	
	}
}
