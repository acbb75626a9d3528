/*
 * Runs a letter puzzle in which letters must be clicked in the fixed order set by
 * GetPressedStates. Each click hides its letter, and LetterPressed then rechecks the whole board.
 * A letter out of order or a bad letter plays the fail sound, and 0.2 seconds later Update shows
 * every letter again; a full run wins. Skip hides the letters in order with delays, and Update
 * checks the result two seconds later.
 */
using UnityEngine;

using InventorySystem;

public class StarPuzzleScript : MonoBehaviour {
	// settings
	public ActionOnHelper ActionsOnWin;
	public GameObject LettersGroup;
	public ShowHide T, H, M, A, S, B, D, W, E; 
	public ShowHide[] O, L;
	public ShowHide[] BadLetters;
	public MiniGame Game;
	public States_t extraStateToRemove;
	
	public AudioClip failSound;
	public AudioClip clickSound;

	private float pendingResetTime;
	private bool bPendingReset = false;
	private bool bCheckSkipResult = false;
	private float skipTestTime;
	private bool bInPress = false;
	private bool bWin = false;
	
	void Start () {
		Game.Initialize(gameObject);
		
		EZSimpleHotSpot[] elems = LettersGroup.GetComponentsInChildren<EZSimpleHotSpot>();
		foreach (EZSimpleHotSpot e in elems) {
			e.ActionsOnClick.reflectTo = gameObject.GetComponent<MonoBehaviour>();
		}
		
		StarPuzzleElement[] hs = LettersGroup.GetComponentsInChildren<StarPuzzleElement>();
		foreach (StarPuzzleElement h in hs)
			h.theGame = this;
	}
	
	public void Press(StarPuzzleElement elem) {
		// Ignores clicks while a reset is pending or while a press is still being handled.
		if (bPendingReset || bInPress)
			return;
		bInPress = true;
		
		elem.gameObject.GetComponent<ShowHide>().Hide(true, true);
		LetterPressed();
		
		bInPress = false;
	}
	
	void Update () {
		if (bPendingReset && Time.time > pendingResetTime) {
			Debug.Log("LetterPressed: Reset Letters");
			// Shows every ShowHide under LettersGroup, bad letters included.
			ShowHide[] letters = LettersGroup.GetComponentsInChildren<ShowHide>();
			foreach (ShowHide l in letters)
				l.Show(true, true);
			bPendingReset = false;
		}
		else if (!bWin && bCheckSkipResult && Time.time >= skipTestTime) {
			bCheckSkipResult = false;
			LetterPressed();
		}
	}
	
	void LetterPressed () {
		// check whether the letters were pressed in order
		
		bool[] pressStates = GetPressedStates();
		bool bNextIsBad = false;
		bool bFail = false;
		
		// Pressed letters must form an unbroken run from the start. If T and H are pressed, O is
		// not, and M is pressed, the check fails at M.
		for (int i = 0; i < pressStates.Length && !bFail; ++i) {
			if (!pressStates[i])
				bNextIsBad = true;
			else if (pressStates[i] && bNextIsBad) {
				bFail = true;
			}
		}
		if (NumPressed(BadLetters) > 0)
			bFail = true;
		
		// fail animation
		if (bFail) {
			Camera.main.audio.PlayOneShot(failSound);
			pendingResetTime = Time.time + 0.2f;
			bPendingReset = true;
			Debug.Log("Start PendingReset");
		}
		else {
		// play button press sound
			Camera.main.audio.PlayOneShot(clickSound);

		// check letter disappear to win
			if (!bNextIsBad) {
				Game.Win();
				if (ActionsOnWin != null)
					ActionsOnWin.RunAction();
				ChapterData.instance.RemoveState(extraStateToRemove);
				
				bWin = true;
			}
		}
	}
	
	bool[] GetPressedStates() {
		// returns if it's ok to press the letters next to each other
		// return if the letter has been pressed already (if it's not visible)
		
		bool[] states = new bool[15];
		states[0] = !T.Visible;
		states[1] = !H.Visible;
		// Repeated letters are counted, not tracked one by one. Any one O fills this position, a
		// second O fills position 8 and a third fills position 9.
		states[2] = NumPressed(O) >= 1;
		states[3] = !M.Visible;
		states[4] = !A.Visible;
		states[5] = !S.Visible;
		states[6] = !B.Visible;
		states[7] = NumPressed(L) >= 1;
		states[8] = NumPressed(O) >= 2;
		states[9] = NumPressed(O) >= 3;
		states[10] = !D.Visible;
		states[11] = !W.Visible;
		states[12] = !E.Visible;
		states[13] = NumPressed(L) >= 2;
		states[14] = NumPressed(L) >= 3;
		
		return states;
	}
	
	// skip test
	
	void Skip () {
		T.HideWithDelay(0.0f);
		H.HideWithDelay(0.1f);
		O[0].HideWithDelay(0.2f);
		M.HideWithDelay(0.3f);
		A.HideWithDelay(0.4f);
		S.HideWithDelay(0.5f);
		B.HideWithDelay(0.6f);
		L[0].HideWithDelay(0.7f);
		O[1].HideWithDelay(0.8f);
		O[2].HideWithDelay(0.9f);
		D.HideWithDelay(1.0f);
		W.HideWithDelay(1.1f);
		E.HideWithDelay(1.2f);
		L[1].HideWithDelay(1.3f);
		L[2].HideWithDelay(1.4f);
		
		bCheckSkipResult = true;
		// Two seconds is longer than the last 1.4-second hide delay, so that hide is due before
		// Update calls LetterPressed.
		skipTestTime = Time.time + 2.0f;
	}
	
	int NumPressed(ShowHide[] l) {
		int result = 0;
		for (int i = 0; i < l.Length; ++i) {
			if (!l[i].Visible)
				result++;
		}
		return result;
	}
}
