/*
 * Plays a cutscene only once: the first call, while PlayerPrefs "ch07_basement_cs" is 0, records
 * level 3 in GameSave, sets that flag to 1 and loads scene "chapter_07b_cs".
 */
using UnityEngine;

public class BasementCutScene : MonoBehaviour
{

    public void runCinematic () {
	    Debug.Log("Running Cinematic Check");
	    if(PlayerPrefs.GetInt("ch07_basement_cs", 0) == 0)
	    {
            GameSave.instance.WriteLevel(3);
	        Debug.Log("We are in the cinematic, and will return in a few");
	        PlayerPrefs.SetInt("ch07_basement_cs",1);
	        Application.LoadLevel("chapter_07b_cs");
	       
	    }
	}
}
