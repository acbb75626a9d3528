/*
 * On start, sets this object's SpriteText to the global string for Str and StringAction, unless
 * Str is NONE.
 */
using UnityEngine;

public class SpriteTextResource : MonoBehaviour {

    public GlobalStrings_t Str;
    public StringAction_t StringAction = StringAction_t.hint;
   

	// Use this for initialization
	void Start () 
    {
        if (Str != GlobalStrings_t.NONE)
        {   
            gameObject.GetComponent<SpriteText>().Text = ChapterData.instance.GetGlobalString(Str, StringAction);
        }
    }
}
