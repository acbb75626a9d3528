/*
 * For German, overwrites AlterGameScript.wins entry by entry with GermanWins; wins must have at
 * least as many entries as GermanWins.
 */
using UnityEngine;

public class WordGameLocalized : MonoBehaviour {
	
	public Inventory_Items_t[] GermanWins;
	
	void Start ()
	{
		if (Utils.IsGerman()==true)
		{
			if (GermanWins.Length>0)
			{
				for (int i=0;i<GermanWins.Length;i++)
				{
					gameObject.GetComponent<AlterGameScript>().wins[i] = GermanWins[i];
				}
			}
		}
			
	}
}
