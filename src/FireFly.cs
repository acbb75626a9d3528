/*
 * Keeps a pool of firefly clones that each wait, appear at a random spot inside LocalBounds, drift
 * and then hide, after which they are scheduled again. OneFireFly holds one clone's timing and
 * heading and reports when its run is over. FireFly owns the pool and the shared random source,
 * and it records the last start time so that runs stay spaced apart. The run_fireflies chapter
 * flag, which FrogGrave clears when it is won, stops both the first spawn and any rescheduling.
 */
using UnityEngine;
using System.Collections;

public class OneFireFly {
	public float startTime;
	public float endTime;
	public GameObject go;
	public Vector2 direction;
	System.Collections.ArrayList colliderMemento;

	public OneFireFly(GameObject _go) {
		colliderMemento = new System.Collections.ArrayList();
		go = _go;
		// The same list given to the hide call is later passed to Utils.ShowObjectsWithColliders
		// to bring the clone back.
		Utils.HideObjectsWithColliders(go, colliderMemento, 0);
	}

	public bool Update() {
		if (Time.time < startTime)
			return false;	
		
		bool bSetFly = true;
		
		// Returns true once the run is past endTime, or when the clone is gone, which tells the
		// owner to reschedule it.
		if (Time.time > endTime && go != null) {
			if (go.renderer.enabled) {
				colliderMemento.Clear();
				Utils.HideObjectsWithColliders(go, colliderMemento, 0);
			}
	    } else if (go != null) {
			if (!go.renderer.enabled)
				Utils.ShowObjectsWithColliders(colliderMemento);
			
			Vector3 pos = go.transform.localPosition;
			// The clone drifts by direction/50 local units per frame, which is at most 0.02 on
			// each axis.
			pos.x += direction.x/50;
			pos.y += direction.y/50;
			go.transform.localPosition = pos;
			bSetFly = false;
		}
		return bSetFly;
	}
} 

public class FireFly : MonoBehaviour {
	public int MaxFireFlies = 10;
	public Rect LocalBounds;
	public float Delay = 1.0f;
	public GameObject flyObj;
	public float MinDelayBetweenFlyStarts;
	
	OneFireFly[] FireFlyList;
	private	float m_lastFireFlyTime;
	private System.Random rnd = new System.Random();
	private bool bRunFireFlies = true;
	
	void Start () {
		FireFlyList = new OneFireFly[MaxFireFlies];
		if ( GameSave.GetChapterInt("run_fireflies", 1) == 0 ) {
			bRunFireFlies = false;
		}
		if (bRunFireFlies)
			TurnOnFireFlies(Delay);
	}
	
	void TurnOnFireFlies(float delay) {
		for (int i = 0; i < FireFlyList.Length; ++i) {
			GameObject go = CreateFireFlyClone();	
			FireFlyList[i] = new OneFireFly(go);
			float baseTime = delay + (MinDelayBetweenFlyStarts * i);
			RandomizeFireFly(FireFlyList[i], baseTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (bRunFireFlies && LevelFader.LevelIndex == 0) {
			for (int i = 0; i < FireFlyList.Length; ++i) {
				// A finished fly is rescheduled only while the flag still reads 1, so clearing the
				// flag lets running flies finish and then stay hidden.
				if (FireFlyList[i] != null && FireFlyList[i].Update())
					if ( GameSave.GetChapterInt("run_fireflies", 1) == 1 )
						RandomizeFireFly(FireFlyList[i], Time.time + MinDelayBetweenFlyStarts);
			}
		}
	}
	

	void RandomizeFireFly(OneFireFly fly, float baseTime) {
		float x, y;
		
		x = rnd.Next((int)LocalBounds.xMin, (int)LocalBounds.xMax);
		y = rnd.Next((int)LocalBounds.yMin, (int)LocalBounds.yMax);
		
		Vector3 pos = new Vector3(x, y, fly.go.transform.localPosition.z);
		
		fly.go.transform.localPosition = pos;
		
		// Runs begin 1 to 3 seconds after baseTime and last 7 to 9 seconds, because
		// System.Random.Next excludes its upper bound.
		fly.startTime = baseTime + rnd.Next(1, 4);
		fly.endTime = fly.startTime + rnd.Next(7, 10);
		fly.direction = new Vector2(rnd.Next(-100, 100)/100.0f, rnd.Next(-100, 100)/100.0f);
		
		// Keeps starts at least MinDelayBetweenFlyStarts apart. With a previous start at 10, a gap
		// of 2 and a draw of 11, both times move 2 later, so the start becomes 13.
		if (fly.startTime < m_lastFireFlyTime + MinDelayBetweenFlyStarts) {
			fly.startTime += MinDelayBetweenFlyStarts;
			fly.endTime += MinDelayBetweenFlyStarts;
		}
		
		m_lastFireFlyTime = fly.startTime;
	}
	
	GameObject CreateFireFlyClone () {
		GameObject go = (GameObject)Instantiate(flyObj);
		go.transform.parent = gameObject.transform;
		go.transform.position = gameObject.transform.position;
		return go;
	}
}
