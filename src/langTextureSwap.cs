/*
 * At start, swaps the main textures of the player-select, mode and options screens for French or
 * German. French is checked first and leaves the mode screen unchanged; any other language keeps
 * the default textures.
 */
using UnityEngine;

public class langTextureSwap : MonoBehaviour 
{
	public GameObject PlayerSelect;
	public Texture tPlayerSelectDE;
	public Texture tPlayerSelectFR;
	
	public GameObject ModeScreen;
	public Texture tModeScreenDE;
	
	public GameObject OptionsScreen;
	public Texture tOptionsFR;
	public Texture tOptionsDE;

	// Use this for initialization
	void Start () 
	{
		if(Utils.IsFrench())
		{
			PlayerSelect.renderer.material.mainTexture = tPlayerSelectFR;
			OptionsScreen.renderer.material.mainTexture = tOptionsFR;
		}
		else if(Utils.IsGerman())
		{
			PlayerSelect.renderer.material.mainTexture = tPlayerSelectDE;
			ModeScreen.renderer.material.mainTexture = tModeScreenDE;
			OptionsScreen.renderer.material.mainTexture = tOptionsDE;
		}
	}
}
