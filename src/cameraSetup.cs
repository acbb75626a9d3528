using UnityEngine;

public class cameraSetup : MonoBehaviour
{
    public Camera sceneCamera;
		
	// Use this for initialization
	void Start () 
    {
        string iDevice = SystemInfo.deviceModel;

        // Only iPad model names change the size; other devices keep the inspector value.
        if (iDevice.StartsWith("iPad"))
        {
            sceneCamera.orthographicSize = 15.0f;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
