/*
 * Sends the level fader to the altar puzzle level when the chapter holds AlterState, and to the
 * plain altar level otherwise.
 */
using UnityEngine;

public class CheckAlterState : MonoBehaviour {
	public States_t AlterState;
	public Mover Level11ORIG;
	public LevelFader LevelController;
	
	public void CheckAlter() {
		if(ChapterData.instance.HasState(AlterState)) {
			LevelController.GoToLevel((int)Levels.Levels_t.LEVEL_AGE_ALTER_PUZZLE);
		}
		else {
			LevelController.GoToLevel((int)Levels.Levels_t.LEVEL_AGE_ALTER);
		}
	}
}
