/*
 * On start, copies the screen size into the two public fields and swaps this object's SpriteText
 * font for iPhone4Font when the screen is taller than 550 pixels.
 */
using UnityEngine;

public class SetPlatform : MonoBehaviour
{
    public TextAsset iPhone4Font;
    public Material iPhone4FontMat;
    public int horizontalResolution;
    public int verticalResolution;

    iPhoneGeneration device;
     
	void Start ()
    {
        GameObject cameraObject = GameObject.Find("Main Camera");

        horizontalResolution = Screen.width;
        verticalResolution = Screen.height;

        // Height alone picks the device value: above 550 gives iPad1Gen, which takes the font
        // swap; 550 or less gives iPhone3GS, which keeps the current font.
        if( verticalResolution > 550)
        {
            device = iPhoneGeneration.iPad1Gen;
        }
        else
        {
            device = iPhoneGeneration.iPhone3GS;
        }

        // set iPhone 4, iPod touch 4, iPad 1 and unknown devices to the low res font.
        if (device == iPhoneGeneration.iPhone4 ||
            device == iPhoneGeneration.iPodTouch4Gen ||
            device == iPhoneGeneration.iPad1Gen ||
            device == iPhoneGeneration.Unknown)
        {
            SpriteText fontText = gameObject.GetComponent<SpriteText>();
            fontText.SetFont(this.iPhone4Font, this.iPhone4FontMat);
        }

	}

}
