/*
 * Fills a hint meter over time and lets the player spend it. A full meter, running in the editor,
 * or the cheat preference shows the level hint.
 */
using UnityEngine;

public class HintButton : MonoBehaviour {

	private float hintStartTime;
	
	private Vector3 hintFill;
	private Vector3 hintFillFull;
	
	private float hintTime = 60.0f;
	
	public GameObject HintSlider;
	
	public LevelFader LevelFader;
	
	// Use this for initialization
	void Start () {
		hintStartTime = Time.time;
		hintFillFull.y = .8f;
	
	}
	
	// Update is called once per frame
	void Update () {
		// After a one-second wait, the y scale grows as 0.8 times elapsed seconds over 60, for
		// example 0.4 after 30 seconds. Growth stops once it passes 0.8.
		if(HintSlider.transform.localScale.y <= .8f)
		{
			if(Time.time >= hintStartTime + 1.0f)
			{
				float percent, endValue;
				Vector3 temp;
				
				percent = (Time.time - hintStartTime)/hintTime;
				endValue = percent * hintFillFull.y;
				
				temp = HintSlider.transform.localScale;
				temp.y = endValue;
				HintSlider.transform.localScale = temp;
			}
		}
	}
	
	public void checkHintState()
	{
		if( PlayerPrefs.GetInt("cheats_on") == 1)
		{
			LevelFader.ShowHint();
		}
		else if(HintSlider.transform.localScale.y >= .8f || Application.isEditor)
		{
			LevelFader.ShowHint();
			
			PlayerPrefs.SetInt("hintNeverUsed", 1);
			Vector3 temp;
			temp = HintSlider.transform.localScale;
			temp.y = 0.0f;
			HintSlider.transform.localScale = temp;
			
			hintStartTime = Time.time;
			PlayerPrefs.SetInt("hintused", 1);
			
			PlayerPrefs.SetInt("hintNeverUsed", 1);
		}
		else
		{
			return;
		}
	}
}
