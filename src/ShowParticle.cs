/*
 * Plays a delayed particle trail. Show schedules a time window, and once it opens Update spawns a
 * copy of particle beside this object and, if wantsMove is set, slides it toward position. After
 * Duration the copy stops emitting, and after a further Tail seconds it is destroyed. With
 * bPersist set, Show records a chapter flag keyed by objGUID, so Start replays the effect when the
 * chapter is reloaded.
 */
using UnityEngine;
using System;

public class ShowParticle : MonoBehaviour
{
    public GameObject   particle;
    public float        Delay;
    public Vector3      position ;
    public float        Duration = 1.2f;
    public float        Tail = 4f;
    public bool         bPersist;
    public bool         wantsMove;
    public string       objGUID = System.Guid.NewGuid().ToString(); // unique ID

    private GameObject  clone;
    private float       startTime;
    private float       endTime;
    private float       tailEndTime;
    private bool        bMoving = false;
    private Vector3     startPos;
    private Vector3     endPos;

    // Use this for initialization
    void Start ()
    {
        if (this.bPersist &&
            GameSave.GetChapterInt(objGUID + "Visible",0)  != 0)
            Show(0.01f);
    }

    void Update()
    {
        if (bMoving == true)
        {
            if (Time.time > startTime && Time.time < endTime)
            {
                // The copy is created on the first frame inside the window, under the same parent,
                // so its local coordinates match this object's.
                if( clone == null )
                {
                    clone = (GameObject)Instantiate(particle);
                    clone.transform.parent = gameObject.transform.parent;
                    clone.particleEmitter.emit = true;
                    clone.transform.localPosition = gameObject.transform.localPosition;
                }
                // perc runs from 0 to 1 across the window; e.g. with Delay 0 and Duration 1.2, a
                // Show at time t gives start t and end t+1.2, and at t+0.6 perc is 0.5, halfway to
                // position.
                float perc = (Time.time - startTime) / (endTime - startTime);

                Vector3 targetPos;
                targetPos = startPos;

                targetPos.x = targetPos.x + perc * (this.endPos.x - this.startPos.x);
                targetPos.y = targetPos.y + perc * (this.endPos.y - this.startPos.y);
                targetPos.z = targetPos.z + perc * (this.endPos.z - this.startPos.z);

                if( wantsMove )
                    clone.transform.localPosition = targetPos;
            }
            else if (Time.time > tailEndTime)
            {
                // stop the trailer
                Destroy(clone);
                // Clearing the reference lets a later Show spawn a fresh copy.
                clone = null;

                bMoving = false;
            }
            else if (Time.time > endTime && clone != null )
            {
                // stop the trailer
                clone.particleEmitter.emit = false;
            }
            
        }
    }
    /// <summary>
    /// extraDelay is added to Delay; Start passes 0.01 when replaying a persisted effect.
    /// </summary>
    public void Show( float extraDelay )
    {
        // start our animation
        startTime = Time.time + Delay + extraDelay;
        endTime = startTime + Duration;
        tailEndTime = endTime + Tail;
        
        startPos = gameObject.transform.localPosition;
        endPos = this.position;

        bMoving = true;

        if( bPersist )
            GameSave.SetChapterInt( objGUID+"Visible",1);
    }
}
