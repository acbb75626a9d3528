using System;
using UnityEngine;

public class LevelFader : MonoBehaviour
{
    public GameObject[] levels = new GameObject[0];
    public int currentLevel = 0;
    private int txToIndex=0;
    private bool m_bFadeComplete = true;

    /// <summary>
    /// Found lazily and cached once found.
    /// </summary>
    private static LevelFader s_Instance = null;
    public static LevelFader instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(LevelFader)) as LevelFader;
                if (s_Instance == null && Application.isEditor)
                    Debug.LogError("Could not locate a UIManager object. You have to have exactly one UIManager in the scene.");
            }
            return s_Instance;
        }
    }

    private float glintLast = 0;
    /// <summary>
    /// Seconds without a glint before Update shows one.
    /// </summary>
    private float glintInterval = 60; // 1 minute

    public void ShowHint()
    {
        if (GetCurrentLevel() != null)
        {
            LevelHints hints = GetCurrentLevel().GetComponent<LevelHints>();
            if (hints)
            {
                hints.ShowHint();
            }
        }
    }

    public void ShowGlint()
    {
        if (GetCurrentLevel() != null)
        {
            LevelHints hints = GetCurrentLevel().GetComponent<LevelHints>();
            if (hints)
            {
                hints.ShowGlint();
                // Reset only when the level has LevelHints; otherwise Update calls ShowGlint again
                // every frame.
                glintLast = Time.time;
            }
        }
    }

    public static GameObject GetCurrentLevel()
    {
        LevelFader mgr = LevelFader.instance;
        // Requires a LevelFader in the scene and currentLevel within levels.
        return mgr.levels[mgr.currentLevel];
    }

    public static int LevelIndex { 
        get 
        { 
            return LevelFader.instance.currentLevel; 
        } 
    }

    // Use this for initialization
    void Start()
    { 
        EtceteraAndroid.hideProgressDialog();
        // Seed in milliseconds of play time, e.g. 1.25 s gives 1250.
        UnityEngine.Random.seed = (int)(Time.time*1000);
        if( GameSave.instance != null )
            currentLevel = GameSave.instance.ReadLevel(currentLevel);

		if (currentLevel == 0)
		{
			//	Start at the beginning
			txToIndex=currentLevel;
			m_bFadeComplete=false;

            gameObject.GetComponent<ShowHide>().Show(false, true);
			//	Do this manually in a LateUpdate not triggered from Fade completion event
			//	it will interfere with the LevelFader Canvas' ShowHide texture taks by overriding
			//	the level off screen near the end of the UpdateFade
			LevelFader_FadeInCompletion();
        }
        else
        {
            gameObject.GetComponent<ShowHide>().Show(false, true);
            // Level 0 is hidden because play resumes at a later level.
            levels[0].GetComponent<ShowHide>().Hide(false, true);
            // Target equals current, so FadeInCompletion only shows this level and hides nothing.
            txToIndex = currentLevel;
            m_bFadeComplete = false;
            gameObject.GetComponent<ShowHide>().Show(false, true);
            LevelFader_FadeInCompletion();
        }

        glintLast = Time.time;
    }

    void Update()
    { 
        if (Time.time > glintLast + glintInterval)
        {
            ShowGlint();
        }
    }
	
	public void PreviousLevel()
	{
		// Navigation is ignored until LevelFader_FadeOutCompletion sets the flag again.
		if( m_bFadeComplete == false ) return;
		
		if( currentLevel != 0 )
		{
			m_bFadeComplete=false;
			txToIndex = currentLevel - 1;
			gameObject.GetComponent<ShowHide>().Show(true, true);
		}
	}
	
	public void GoToLevel( int levelNum )
	{
		if( m_bFadeComplete == false )
		{
            return;
		}

		// Requests for the current level or an index at or past levels.Length are ignored.
		if( levelNum != currentLevel && levelNum < levels.Length )
		{
			m_bFadeComplete=false;
			txToIndex = levelNum;
			gameObject.GetComponent<ShowHide>().Show(true, true);
		}
	}
	
	public void NextLevel()
	{
		if( m_bFadeComplete == false ) return;
		
		
		if( currentLevel+1 < levels.Length )
		{
			m_bFadeComplete=false;
			txToIndex = currentLevel + 1;
			// The fader is shown; the level swap happens in LevelFader_FadeInCompletion.
			gameObject.GetComponent<ShowHide>().Show(true, true);
		}
	}

    public void LevelFader_FadeInCompletion()
    {
		//	only deactivate if it is a different level then we are going to
		//	Some of the overlay levels have auto fade in and manual fade out
		//	So we only want to deactivate the underlying one when it fades in
		if( txToIndex != currentLevel )
		{
       		levels[currentLevel].GetComponent<ShowHide>().Hide(false, true);
		}

       	currentLevel = txToIndex;
		
		//	Turn back on the fader
       	levels[currentLevel].GetComponent<ShowHide>().Show(false, true);
        gameObject.GetComponent<ShowHide>().Hide(true, true);
    }

    public void LevelFader_FadeOutCompletion()
    {
		if( GameSave.instance != null )
      		GameSave.instance.WriteLevel(currentLevel);

		m_bFadeComplete = true;
    }
}
