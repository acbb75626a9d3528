/*
 * Sends the player to level 12 for German, 13 for French, and otherwise to LEVEL_AGE_ALTER_PUZZLE.
 */
using UnityEngine;

public class PickWordPuzzleBG : MonoBehaviour
{
	void	ShowCorrectLevel()
	{
		if (Utils.IsGerman() == true)
		{
			gameObject.GetComponent<LevelFader>().GoToLevel(12);
		}
		else if (Utils.IsFrench() == true)
		{
			gameObject.GetComponent<LevelFader>().GoToLevel(13);
		}
		else
		{
			gameObject.GetComponent<LevelFader>().GoToLevel((int)Levels.Levels_t.LEVEL_AGE_ALTER_PUZZLE);
		}
	}
}
