/*
 * Keeps the current player's name and GUID, copied once from GameSave in Start, and exposes them
 * read-only through a scene singleton found lazily.
 */
using UnityEngine;

public class PlayerMgr : MonoBehaviour
{
	string m_curPlayerName;
    string m_curPlayerGUID;

    static PlayerMgr s_Instance = null;
    public static PlayerMgr instance
    {
        get
        {
            // Looks for a root-level object named PlayerMgr on first access; if none exists the
            // result stays null and the search runs again on the next access.
            if (null == PlayerMgr.s_Instance)
            {
                var playerMgrObj = GameObject.Find("/PlayerMgr");
                if (null != playerMgrObj)
                {
                    PlayerMgr.s_Instance = playerMgrObj.GetComponent<PlayerMgr>();
                }
            }

            return PlayerMgr.s_Instance;
        }
    }

    // Use this for initialization
    void Start () 
    {
        // The values are copied here, so later changes in GameSave are not reflected after Start.
        m_curPlayerName = GameSave.instance.PlayerName;
        m_curPlayerGUID = GameSave.instance.PlayerGUID;
    }

    public string CurPlayerName
    {
        get { return m_curPlayerName; }
    }

    public string CurPlayerGUID
    {
        get { return m_curPlayerGUID; }
    }

}
