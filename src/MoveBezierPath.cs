/*
 * Moves its object along a chain of waypoints, each move being one cubic Bezier segment run by
 * BezierHelper. It saves the reached point index for the chapter under objGUID + "mvb".
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveBezierPath : MonoBehaviour {
	public string objGUID = System.Guid.NewGuid().ToString();
	public GameObject[] Pts;
	public GameObject PtGroup;
	public int CurrentPt;
	public float Duration = 0.5f;
	public int MaxPt = -1;
	public ActionOnHelper ActionOnMove;
	
	private BezierHelper m_helper;

	private void Start () {
		if (PtGroup != null) {
			System.Collections.Generic.Dictionary<string, Transform> dict = new System.Collections.Generic.Dictionary<string, Transform>();
			// GetComponentsInChildren lists the group itself first, so index 0 is skipped. Child
			// names key the dictionary, so a repeated name makes Add throw.
			Transform[] objs = PtGroup.GetComponentsInChildren<Transform>();
			Pts = new GameObject[objs.Length - 1];
			
			for (int i = 1; i < objs.Length; ++i) {
				dict.Add(objs[i].name, objs[i]);
			}
			
			int count = 0;
			foreach (KeyValuePair<string, Transform> kvp in dict) {
				Pts[count] = kvp.Value.gameObject;
				count += 1;
			}
			
			dict = null;
		}
		
		CurrentPt = GameSave.GetChapterInt(objGUID + "mvb", CurrentPt);
		gameObject.transform.position = Pts[CurrentPt].gameObject.transform.position;
	}
	
	public void GoToPoint (int pt) {
		CurrentPt = pt;
		gameObject.transform.position = Pts[CurrentPt].gameObject.transform.position;
	}
	
	private void Update () {
		if (m_helper != null && m_helper.Update()) {
			
			m_helper = null;	
			
			if (ActionOnMove != null)
				ActionOnMove.RunAction();
			
			// CurrentPt was moved forward when the segment started, so this saves the segment's
			// end point.
			GameSave.SetChapterInt(objGUID + "mvb", CurrentPt);
			Debug.Log("I'm in the update of MoveBezierPath.cs");
		}
	}
	
	void BezierStep () {
		// Snaps a running segment to its end. That segment's action and save are skipped because
		// its helper is replaced below.
		if (m_helper != null)
			m_helper.Final();
		
		if (MaxPt != -1) {
			if (CurrentPt + 3 == MaxPt) 
			{
				Debug.Log("killroy1");
				return;
			}
			else if (MaxPt == 0 && (CurrentPt + 3 == Pts.Length)) // pass max through wrap/cycle
			{
				Debug.Log("kilroy2");
				return;
			}
		}
		
		GameObject[] bezPts = new GameObject[4];
		for (int i = 0; i < 4; ++i) {
			// Wraps once past the end of the array. With 9 points and CurrentPt at 6, the segment
			// uses points 6, 7, 8 and 0, and CurrentPt then becomes 0.
			if (CurrentPt + i >= Pts.Length)
				bezPts[i] = Pts[CurrentPt + i - Pts.Length];
			else	
				bezPts[i] = Pts[CurrentPt + i];
		}
		
		m_helper = new BezierHelper(gameObject, bezPts, Duration);
		CurrentPt +=3;
		if (CurrentPt >= Pts.Length)
			CurrentPt-=Pts.Length;
	}
}
