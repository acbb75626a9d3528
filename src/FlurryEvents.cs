/*
 * A component with eleven parameterless public methods, all with empty bodies, so calling any of
 * them by name runs no code.
 */
using UnityEngine;

public class FlurryEvents : MonoBehaviour
{
	public void flurryMoreGames()
	{
	}
	
	public void flurrySupport()
	{
	}
	
	public void flurryiSplash()
	{
	}
	
	public void flurryAdsClicked()
	{
	}
	
	public void flurryNewsLetter()
	{
	}
	
	public void flurryInGameRating()
	{
	}
	
	public void flurryRateGame()
	{
	}
	
	public void flurryRemindMe()
	{
	}
	
	public void flurryNoThanks()
	{
	}
	
	public void flurryMainMenuRating()
	{
	}
	
	public void flurryRateNow()
	{
	}
}
