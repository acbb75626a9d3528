/*
 * Hides both the normal and the HD rating text on start; showText later reveals only the HD text
 * and writes a log line.
 */
using UnityEngine;

public class ratingScreenText : MonoBehaviour
{
	public ShowHide textNorm;
	public ShowHide textHD;
	
    // Use this for initialization
    void Start()
    {
		hideText ();
    }
	
	void showText()
	{
		Debug.Log("Rating on Main Manu pressed sent to flurry");
		textHD.Show(true, true);
	}
	
	void hideText()
	{
		textNorm.Hide(true, true);
		textHD.Hide(true, true);
	}
}
