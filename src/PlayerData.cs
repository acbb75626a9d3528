/*
 * Holds a player name and a playerGUID string, both set by the constructor.
 */
using System;

public class PlayerData
{

    public String playerGUID = string.Empty;
    public String playerName = string.Empty;

    public PlayerData(String _playerName, String _playerGuid)
    {
        playerGUID = _playerGuid;
        playerName = _playerName;
    }


}
