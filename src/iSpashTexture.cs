/*
 * On start, switches the splash, its click state and the rate-me object to the lowiSplashTexture,
 * lowiSplashTextureClick and lowRateTexture textures, unless the device reports iPhone 4,
 * first-generation iPad or Unknown.
 */
using UnityEngine;

public class iSpashTexture : MonoBehaviour
{
    public GameObject iSplash;
    public GameObject iSplashClick;
    public Texture lowiSplashTexture;
    public Texture lowiSplashTextureClick;
    public GameObject RateMe;
    public Texture lowRateTexture;

	// Use this for initialization
	void Start () 
    {
        iPhoneGeneration device = iPhoneSettings.generation;

        // Unknown is excluded along with those models, so unrecognized devices keep their assigned
        // textures.
        if (device != iPhoneGeneration.iPhone4 &&
            device != iPhoneGeneration.iPad1Gen &&
            device != iPhoneGeneration.Unknown)
        {
            iSplash.renderer.material.mainTexture = lowiSplashTexture;
            iSplashClick.renderer.material.mainTexture = lowiSplashTextureClick;
            RateMe.renderer.material.mainTexture = lowRateTexture;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
