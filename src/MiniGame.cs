using UnityEngine;

// The part every puzzle holds as "public MiniGame Game;": it remembers whether the puzzle is won,
// and while the puzzle's panel shows it is the chapter's current mini-game and the skip button's target.
[System.Serializable]
public class MiniGame
{
	public bool bWon = false;

	GameObject m_owner;
	string m_saveKey;

	/// <summary>
	/// Must run before Win, which writes under m_saveKey. Owners sharing one scene path also share
	/// a saved flag.
	/// </summary>
	public void Initialize(GameObject owner)
	{
		m_owner = owner;

		// the owner's place in the scene names it the same way after every load of the scene
		m_saveKey = owner.name;
		for (Transform t = owner.transform.parent; t != null; t = t.parent)
		{
			m_saveKey = t.name + "/" + m_saveKey;
		}
		// E.g. owner "Lion" under "Room/Panel" gives "Room/Panel/LionMiniGameWon".
		m_saveKey += "MiniGameWon";
		bWon = GameSave.GetChapterInt(m_saveKey, 0) != 0;

		ShowHide panel = null;
		// Starts at the owner itself and stops at the nearest ShowHide. Only a MiniGameAware panel
		// takes the mini-game.
		for (Transform t = owner.transform; t != null && panel == null; t = t.parent)
		{
			panel = t.GetComponent<ShowHide>();
		}
		if (panel != null && panel.MiniGameAware)
		{
			panel.InstallMiniGame(this);
		}
	}

	public void ShowMiniGame()
	{
		ChapterData.instance.SetCurrentMiniGame(this);
		UpdateMiniGame();
	}

	public void HideMiniGame()
	{
		// Clears the current mini-game only if it is this one, so hiding one panel does not unset
		// another's.
		if (ChapterData.instance.m_CurrentMiniGame == this)
		{
			ChapterData.instance.SetCurrentMiniGame(null);
		}
		SkipButton skip = Object.FindObjectOfType(typeof(SkipButton)) as SkipButton;
		if (skip != null && skip.Game == m_owner)
		{
			skip.SetGame(null);
		}
	}

	// Called on every state and inventory change while this is the current mini-game:
	// the skip button may skip it only while the owner's SkipRequiredAction conditions hold.
	public void UpdateMiniGame()
	{
		// ChapterData's own serialized instance belongs to no puzzle
		if (m_owner == null)
		{
			return;
		}
		SkipButton skip = Object.FindObjectOfType(typeof(SkipButton)) as SkipButton;
		if (skip != null)
		{
			SkipRequiredAction required = m_owner.GetComponent<SkipRequiredAction>();
			Precondition failed = null;
			// Without a SkipRequiredAction, skipping is always allowed.
			if (required == null || required.SkipAction.CheckConditions(ref failed))
			{
				skip.SetGame(m_owner);
			}
			else
			{
				skip.SetGame(null);
			}
		}
	}

	public void Win()
	{
		// Saved once; later calls change nothing.
		if (!bWon)
		{
			bWon = true;
			GameSave.SetChapterInt(m_saveKey, 1);
		}
	}
}
