using UnityEngine;

// Indexes into the chapter's LevelFader.levels: the altar's level (CheckAlterState's Level11ORIG)
// and the altar word puzzle's level (10, PickWordPuzzleBG's English one).
public class Levels
{
	/// <summary>
	/// Members carry explicit values, so reordering them keeps the level indexes they stand for.
	/// </summary>
	public enum Levels_t
	{
		LEVEL_AGE_ALTER = 11,
		LEVEL_AGE_ALTER_PUZZLE = 10
	}
}
