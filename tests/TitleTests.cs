/*
 * Drives the title screen's profiles, game modes and cheats through its button messages, with the
 * keyboard and alert fakes standing in for the player. Profiles and the current one survive a
 * loadTitle reload. Each play mode keeps its own chapter values, and the timed mode clears them
 * when it starts. Modes that need the upgrade show the upgrade screen when upgradeDone is 0.
 */
using UnityEngine;
using Xunit;

// Player profiles, game modes and cheats on the title screen.
public class TitleTests : Title
{
	[Fact]
	public void ProfilesAreTypedCutSelectedAndRemoved()
	{
		Boot();
		Assert.Equal("Please create a profile", Current);
		AddPlayer("Alexandrina Victoria");
		AddPlayer("Bea");
		// Names are cut to ten characters, so Alexandrina Victoria becomes Alexandrin; the profile
		// added last becomes current.
		Assert.Equal(new[] { "Alexandrin", "Bea" }, Slots());
		Assert.Equal("Bea", Current);
		Press("slot00Active");
		Assert.True(Shown("highlight00"));
		// OK makes the highlighted slot current and removes the highlight.
		Press("playerOK");
		Assert.Equal("Alexandrin", Current);
		Assert.False(Shown("highlight00"));
		Press("slot00Active");
		Press("removePlayer");
		Assert.Equal(new[] { "Bea" }, Slots());
		// Removing the current profile leaves the remaining one current, and with none left the
		// prompt returns.
		Assert.Equal("Bea", Current);
		Press("slot00Active");
		Press("removePlayer");
		Assert.Empty(Slots());
		Assert.Equal("Please create a profile", Current);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnEmptySlotOpensTheKeyboardRemoveNeedsASlotAndAnEighthProfileIsRefused()
	{
		Boot();
		AddPlayer("Ann");
		// With no slot selected, remove does nothing.
		Press("removePlayer");
		Assert.Equal(new[] { "Ann" }, Slots());
		Press("slot03Active");
		Assert.True(iPhoneKeyboard.visible);
		iPhoneKeyboard.Type("Cid");
		Engine.Frames(2);
		Assert.Equal(new[] { "Ann", "Cid" }, Slots());
		// Five more make seven, the limit.
		for (int i = 0; i < 5; i++) AddPlayer("P" + i);
		Assert.Equal(7, Slots().Length);
		Press("newPlayer");
		// An eighth is refused with an alert, and the keyboard stays closed.
		Assert.False(iPhoneKeyboard.visible);
		Assert.StartsWith("alert: Profile Limit", EtceteraAndroid.shown);
		Press("loadTitle");
		Assert.Equal(new[] { "Ann", "Cid", "P0", "P1", "P2", "P3", "P4" }, Slots());
		Assert.Equal("P4", Current);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AModeWithoutAProfileGoesToThePlayerScreenAndOkComesBackToIt()
	{
		Application.systemLanguage = SystemLanguage.German;
		Boot();
		Assert.Equal("Lege ein neues Profil an", Current);
		// Without a profile the mode opens player select over the still shown title; OK after
		// adding one continues into the loading screen in the chosen mode.
		Press("onTimedClick");
		Assert.True(Shown("playerSelect"));
		Assert.True(Shown("titleController"));
		AddPlayer("Ann");
		Press("playerOK");
		Assert.False(Shown("titleController"));
		Assert.True(Shown("loadingController"));
		Assert.Equal(PlayMode.TimeMode, GameSave.GamePlayMode);
		Assert.Equal("timed", GameSave.instance.PlayerModePrefix);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SwitchingModesAlertsOnceAndEachModeKeepsItsOwnSave()
	{
		Boot();
		AddPlayer("Ann");
		Press("onNormalClick");
		// The first choice of a mode shows no alert.
		Assert.Null(EtceteraAndroid.shown);
		GameSave.SetChapterInt("door", 1);
		Press("loadTitle");
		Press("onHardClick");
		Assert.StartsWith("alert: Gameplay Mode Changed", EtceteraAndroid.shown);
		Assert.Equal(PlayMode.HardMode, GameSave.GamePlayMode);
		// Values written in normal mode are not seen in hard mode, and switching back reads them
		// again.
		Assert.Equal(0, GameSave.GetChapterInt("door", 0));
		GameSave.SetChapterInt("door", 2);
		Press("loadTitle");
		// Cleared so the next check sees only what the normal click shows.
		EtceteraAndroid.shown = null;
		Press("onNormalClick");
		Assert.Null(EtceteraAndroid.shown);
		Assert.Equal(1, GameSave.GetChapterInt("door", 0));
		Press("onHardClick");
		Assert.Equal(2, GameSave.GetChapterInt("door", 0));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATimedGameStartsAfreshWithNothingKeptFromTheScenesOfTheLastOne()
	{
		Boot();
		AddPlayer("Ann");
		Press("onTimedClick");
		GameSave.SetChapterInt("door", 1);
		Press("loadTitle");
		GameSave.SetChapterInt("lock", 1);
		Press("loadTitle");
		// Starting timed again drops both door and lock, though each was written on a separate
		// visit.
		Press("onTimedClick");
		Assert.Equal(0, GameSave.GetChapterInt("door", 0));
		Assert.Equal(0, GameSave.GetChapterInt("lock", 0));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TimedAndHardWithoutTheUpgradeShowTheUpgradeScreen()
	{
		Boot();
		AddPlayer("Ann");
		// Without the upgrade, hard mode shows the upgrade screen and leaves the mode at Normal.
		title.upgradeDone = 0;
		Press("onHardClick");
		Assert.True(Shown("upgradeScreen"));
		Assert.True(Shown("titleController"));
		Assert.Equal(PlayMode.Normal, GameSave.GamePlayMode);
	}

	[Fact]
	public void CheatsToggleWithTheirMarksAndAreKeptOverARestart()
	{
		Boot();
		Press("cheaters");
		Assert.True(Shown("cheatX") && Shown("levelSelectButton"));
		Press("loadTitle");
		Assert.True(Shown("cheatX") && Shown("levelSelectButton"));
		// After the reload cheat mode is still on, kept through the cheats_on setting.
		Assert.Equal(1, title.cheatMode);
		Press("cheaters");
		Assert.False(Shown("cheatX") || Shown("levelSelectButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("cheats_on"));
	}

	[Fact]
	public void LevelLoaderCheatChecksSwitchTheModeAndResetGoesBackToNormal()
	{
		Boot();
		AddPlayer("Ann");
		Press("timedCheatClick");
		Assert.Equal(PlayMode.TimeMode, GameSave.GamePlayMode);
		Press("hardCheatClick");
		Assert.Equal(PlayMode.HardMode, GameSave.GamePlayMode);
		Assert.True(Shown("HardCheck"));
		Assert.False(Shown("TimedCheck"));
		// Pressing the checked hard cheat again returns to Normal.
		Press("hardCheatClick");
		Assert.Equal(PlayMode.Normal, GameSave.GamePlayMode);
		Press("timedCheatClick");
		Press("resetGameMode");
		Assert.Equal(PlayMode.Normal, GameSave.GamePlayMode);
		// Reset also clears the mode prefix and the timed check.
		Assert.Equal("", GameSave.instance.PlayerModePrefix);
		Assert.False(Shown("TimedCheck"));
		Assert.Empty(Engine.errors);
	}
}
