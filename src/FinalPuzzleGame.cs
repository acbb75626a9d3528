/*
 * Runs a rotation puzzle of seven overlapping groups of four gems. Each RotateN method finishes
 * any animation still running, reparents the gems the group shares with its neighbours, and starts
 * Bezier moves that carry every gem to the next place around the group centre. It then permutes
 * the group's array to match and copies the new occupants of shared slots into the neighbouring
 * arrays, so all seven stay consistent. Update advances the moves until every helper reports done.
 */
using UnityEngine;

public class FinalPuzzleGame : MonoBehaviour 
{
	public ActionOnHelper ActionOnWin;
	
	public GameObject _GemsGroup1;
	public GameObject[] _Gems1;
	public GameObject _GemsGroup2;
	public GameObject[] _Gems2;
	public GameObject _GemsGroup3;
	public GameObject[] _Gems3;
	public GameObject _GemsGroup4;
	public GameObject[] _Gems4;
	public GameObject _GemsGroup5;
	public GameObject[] _Gems5;
	public GameObject _GemsGroup6;
	public GameObject[] _Gems6;
	public GameObject _GemsGroup7;
	public GameObject[] _Gems7;
	
	public GameObject _BezPts;
	
	public FPEType[] _WinG1;
	public FPEType[] _WinG2;
	public FPEType[] _WinG3;
	public FPEType[] _WinG4;
	public FPEType[] _WinG5;
	public FPEType[] _WinG6;
	public FPEType[] _WinG7;
	
	public MiniGame Game;
	
	/// <summary>
	/// Moves of the most recent rotation only; null when none is running.
	/// </summary>
	private BezierHelper[] Helpers;

	// Use this for initialization
	void Start () {
		RunBezier(_GemsGroup1,_Gems1,false);
		RunBezier(_GemsGroup2,_Gems2,false);
		RunBezier(_GemsGroup3,_Gems3,false);
		RunBezier(_GemsGroup4,_Gems4,false);
		RunBezier(_GemsGroup5,_Gems5,false);
		RunBezier(_GemsGroup6,_Gems6,false);
		RunBezier(_GemsGroup7,_Gems7,false);

		Game.Initialize(gameObject);
	}
	
	private void CheckWin () 
	{
		// All seven groups must match; && stops at the first group that does not, and CheckWin2
		// logs that mismatch.
		if (CheckWin2(_Gems1,_WinG1) && CheckWin2(_Gems2,_WinG2) && CheckWin2(_Gems3,_WinG3) && CheckWin2(_Gems4,_WinG4) && CheckWin2(_Gems5,_WinG5) && CheckWin2(_Gems6,_WinG6)&& CheckWin2(_Gems7,_WinG7)) 
		{
			Debug.Log("Win");
			Game.Win();
			ActionOnWin.RunAction();
		}
	}
	
	private bool CheckWin2 (GameObject[] gems, FPEType[] winFPE) 
	{
		// Only the first four entries are checked, so each gem array and win array needs at least
		// four.
		for(int i=0; i < 4; ++i)
		{
			FinalPuzzleElement fpe = gems[i].GetComponent<FinalPuzzleElement>();
			if (fpe.Type != winFPE[i]) 
			{
				Debug.Log("Gems element " + gems[i].name + " expected " + winFPE[i]);
				return false;
			}
		}
		
		return true;
	}

	private void Update()
	{
		if (Helpers != null)
		{
			bool bDone = true;
			foreach(var bh in Helpers)
			{
				// bDone stays true only if every helper's Update returns true in the same frame.
				if (!bh.Update())
				{
					bDone = false;
				}
			}
			
			if (bDone)
			{
				Helpers = null;
			}
		}
	}
	
	private void Rotate1()
	{
		FinalizeBez();
		
		// Group 1 shares slot 2 with slot 1 of group 3, and slot 3 with slot 0 of group 4. The
		// other Rotate methods may have parented those gems elsewhere, so they are put under this
		// group first.
		_Gems1[2].transform.parent = _GemsGroup1.transform;
		_Gems1[3].transform.parent = _GemsGroup1.transform;
		
		RunBezier(_GemsGroup1,_Gems1);
		RotateList(_Gems1);
		
		// After the rotation, the gems now in the shared slots are written into the neighbours'
		// arrays.
		_Gems3[1] = _Gems1[2];
		_Gems4[0] = _Gems1[3];
		
		CheckWin();
	}
	
	private void RunBezier(GameObject centerPt,GameObject[] moveObjs,bool bBez=true)
	{
		// The single _BezPts rig is moved onto the group centre and reused for every group.
		_BezPts.transform.position = centerPt.transform.position;
		
		//Get transforms and loop through the points. [0] is the transform above a _GemsGroup. So skip it
		Transform[] bezls = _BezPts.GetComponentsInChildren<Transform>();
		
		var path0 = new GameObject[4];
		var path1 = new GameObject[4];
		var path2 = new GameObject[4];
		var path3 = new GameObject[4];
		
		// The rig needs at least 13 transforms. Consecutive paths share an end point (4, 7 and
		// 10), and path3 closes back on point 1, so the four paths form one loop.
		for(int i=1;i<5;++i)
		{
			path0[i-1] = bezls[i].gameObject;
		}
		for(int i=4;i<8;++i)
		{
			path1[i-4] = bezls[i].gameObject;
		}
		for(int i=7;i<11;++i)
		{
			path2[i-7] = bezls[i].gameObject;
		}
		for(int i=10;i<13;++i)
		{
			path3[i-10] = bezls[i].gameObject;
		}
		
		// hacky special case for path3
		path3[3] = bezls[1].gameObject;

		if (bBez)
		{
			Helpers = new BezierHelper[4];
	
			// Slot 0 travels to slot 1's place, slot 1 to slot 3's, slot 3 to slot 2's and slot 2
			// back to slot 0's. This is the permutation RotateList then applies to the array.
			Helpers[0] = new BezierHelper(moveObjs[0], path0, .3f);
			Helpers[1] = new BezierHelper(moveObjs[1], path1, .3f);
			Helpers[2] = new BezierHelper(moveObjs[3], path2, .3f);
			Helpers[3] = new BezierHelper(moveObjs[2], path3, .3f);
		}
		else
		{
			// Without animation each gem is snapped to the start of its path, which Start uses to
			// lay out every group.
			moveObjs[0].transform.position = path0[0].transform.position;
			moveObjs[1].transform.position = path1[0].transform.position;
			moveObjs[3].transform.position = path2[0].transform.position;
			moveObjs[2].transform.position = path3[0].transform.position;
		}
	}
	
	private void Rotate2()
	{
		FinalizeBez();
		
		_Gems2[2].transform.parent = _GemsGroup2.transform;
		_Gems2[3].transform.parent = _GemsGroup2.transform;
		
		RunBezier(_GemsGroup2,_Gems2);
		RotateList(_Gems2);
		
		_Gems4[1] = _Gems2[2];
		_Gems5[0] = _Gems2[3];

		CheckWin();
	}
	
	private void Rotate3()
	{
		FinalizeBez();
		
		_Gems3[1].transform.parent = _GemsGroup3.transform;
		_Gems3[3].transform.parent = _GemsGroup3.transform;
		
		RunBezier(_GemsGroup3,_Gems3);
		RotateList(_Gems3);
		
		_Gems1[2] = _Gems3[1];
		_Gems6[0] = _Gems3[3];

		CheckWin();
	}
	
	private void Rotate4()
	{
		FinalizeBez();
		
		_Gems4[0].transform.parent = _GemsGroup4.transform;
		_Gems4[1].transform.parent = _GemsGroup4.transform;
		_Gems4[2].transform.parent = _GemsGroup4.transform;
		_Gems4[3].transform.parent = _GemsGroup4.transform;
		
		// All four of group 4's slots are shared, so every neighbour array is updated below.
		RunBezier(_GemsGroup4,_Gems4);
		RotateList(_Gems4);
		
		_Gems1[3] = _Gems4[0];
		_Gems2[2] = _Gems4[1];
		_Gems6[1] = _Gems4[2];
		_Gems7[0] = _Gems4[3];

		CheckWin();
	}
	
	private void Rotate5()
	{
		FinalizeBez();
		
		_Gems5[0].transform.parent = _GemsGroup5.transform;
		_Gems5[2].transform.parent = _GemsGroup5.transform;
		
		RunBezier(_GemsGroup5,_Gems5);
		RotateList(_Gems5);
		
		_Gems2[3] = _Gems5[0];
		_Gems7[1] = _Gems5[2];
		
		CheckWin();
	}
	
	private void Rotate6()
	{
		FinalizeBez();
		
		_Gems6[0].transform.parent = _GemsGroup6.transform;
		_Gems6[1].transform.parent = _GemsGroup6.transform;
		
		RunBezier(_GemsGroup6,_Gems6);
		RotateList(_Gems6);
		
		_Gems3[3] = _Gems6[0];
		_Gems4[2] = _Gems6[1];
		
		CheckWin();
	}
	
	private void Rotate7()
	{
		FinalizeBez();
		
		_Gems7[0].transform.parent = _GemsGroup7.transform;
		_Gems7[1].transform.parent = _GemsGroup7.transform;
		
		RunBezier(_GemsGroup7,_Gems7);
		RotateList(_Gems7);
		
		_Gems4[3] = _Gems7[0];
		_Gems5[2] = _Gems7[1];
		
		CheckWin();
	}
	
	private void FinalizeBez()
	{
		if (Helpers != null)
		{
			foreach(var bh in Helpers)
			{
				bh.Final();
			}
		}
	}
	
	/// <summary>
	/// [A,B,C,D] becomes [C,A,D,B], mirroring the moves set up in RunBezier. Callers run it after
	/// RunBezier because RunBezier reads the order from before the rotation.
	/// </summary>
	private void RotateList(GameObject[] list)
	{
		GameObject temp = list[3];
		list[3] = list[1];
		list[1] = list[0];
		list[0] = list[2];
		list[2] = temp;
	}
	
	// Cheat to skip
	public void Skip()	
	{
		// Wins without rearranging the gems.
		Game.Win();
		ActionOnWin.RunAction();
	}	
}
