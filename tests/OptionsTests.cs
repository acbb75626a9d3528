/*
 * Drives the options screen through button messages: each volume press moves its audio source's
 * volume by 0.1 within 0 to 1 and slides its indicator. The sound level outlasts a reboot. The
 * handedness button flips GameSave.Handidness together with its check mark.
 */
using UnityEngine;
using Xunit;

// Options: volume steps, clamped, indicator and VolumeReader; handedness.
public class OptionsTests : Title
{
	static float Indicator(string name) { return GameObject.Find(name).transform.localPosition.x; }
	static float Volume(string name) { return GameObject.Find(name).audio.volume; }

	[Fact]
	public void VolumeStepsInTenthsMoveTheIndicatorAndTheSource()
	{
		Boot();
		Assert.Equal(1f, Volume("MusicVolume"));
		float start = Indicator("MusicVolumeIndicator");
		Press("MusicVolumeDown");
		Press("MusicVolumeDown");
		Press("MusicVolumeDown");
		// Three steps down from 1 give 0.7. The asserted points fit x = 1.2 × volume − 0.6, so 0.7
		// sits at 0.24 and full volume at 0.6.
		Assert.Equal(0.7f, Volume("MusicVolume"), 4);
		Assert.Equal(0.24f, Indicator("MusicVolumeIndicator"), 4);
		Assert.True(Indicator("MusicVolumeIndicator") < start);
		// Five steps up from 0.7 would pass 1, so this also shows the top clamp.
		for (int i = 0; i < 5; i++) Press("MusicVolumeUp");
		Assert.Equal(1f, Volume("MusicVolume"));
		Assert.Equal(start, Indicator("MusicVolumeIndicator"), 4);
		for (int i = 0; i < 12; i++) Press("SoundVolumeDown");
		Assert.Equal(0f, Volume("SoundVolume"));
		Assert.Equal(-0.6f, Indicator("SoundVolumeIndicator"), 4);
		Press("SoundVolumeUp");
		Assert.Equal(0.1f, Volume("SoundVolume"), 4);
		Assert.Equal(1f, Volume("MusicVolume"));
		// The scene is rebuilt here, so the kept 0.1 and its indicator at −0.48 come from the
		// stored setting.
		Boot();
		Assert.Equal(0.1f, Volume("SoundVolume"), 4);
		Assert.Equal(-0.48f, Indicator("SoundVolumeIndicator"), 4);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HandednessTogglesWithItsCheck()
	{
		Boot();
		Press("setHandidness");
		Assert.True(GameSave.Handidness);
		Assert.True(Shown("HandidnessCheck"));
		Press("setHandidness");
		Assert.False(GameSave.Handidness);
		Assert.False(Shown("HandidnessCheck"));
	}
}
