/*
 * Builds small chapter scenes through Chapter.Open and checks what the ambient-loop, music,
 * generator, hair and arm animation, firefly and UV-scroll components leave behind. Each test
 * wires its parts inside the Open callback, so a reload rebuilds them. It then drives them with
 * SendMessage, level changes on the shared fader and Engine frame steps, and finally requires
 * Engine.errors to be empty.
 */
using UnityEngine;
using Xunit;

// Ambient sound, music and animation in a chapter scene; the result is what the scripts set.
public class AmbientTests : Chapter
{
	/// <summary>
	/// Each sound object is a fresh named GameObject with one AudioSource, so clip, lastPlayed and
	/// isPlaying can be read for each source on its own.
	/// </summary>
	static AudioSource Audio(string name) { return Make(name).AddComponent<AudioSource>(); }

	[Fact]
	public void AmbienceAndMusicFollowTheLevelAndTheSavedVolume()
	{
		AudioClip outside = new AudioClip(), inside = new AudioClip(), ambient = new AudioClip(), final = new AudioClip(), hum = new AudioClip();
		AudioSource outA = null, inA = null, music = null, cam = null, gen = null;
		// Set before Open so the music's VolumeReader reads 0.3 when the scene loads; SoundVolume
		// is left unset, and the generator is expected at full volume 1.
		PlayerPrefs.SetFloat("MusicVolume", 0.3f);
		// Six levels instead of the default three, so that GoToLevel(5) below names an existing
		// level.
		Open(() =>
		{
			ch03_ambientLoops amb = Make("ambience").AddComponent<ch03_ambientLoops>();
			amb.ch03Outside = outside; amb.ch03Inside = inside; amb.LevelController = fader;
			amb.outsideAmb = (outA = Audio("outside")).gameObject;
			amb.insideAmb = (inA = Audio("inside")).gameObject;
			music = Audio("music");
			music.gameObject.AddComponent<VolumeReader>().VolumeName = "MusicVolume";
			CH7Music m = music.gameObject.AddComponent<CH7Music>();
			m.AmbientLoop = ambient; m.FinalLoop = final; m.LevelFader = fader;
			m.Camera = cam = GameObject.Find("Main Camera").audio;
			// Started here so that the last MusicCheck can show the camera source being stopped.
			cam.Play();
			gen = Audio("generator");
			gen.gameObject.AddComponent<VolumeReader>().VolumeName = "SoundVolume";
			gen.gameObject.AddComponent<GeneratorStarted>().GeneratorLoop = hum;
		}, 6);
		Assert.True(outA.lastPlayed == outside && inA.lastPlayed == null);
		Assert.Equal(new[] { 0.3f, 1f }, new[] { music.volume, gen.volume });
		music.SendMessage("MusicCheck");
		Assert.True(music.clip == ambient && music.loop && music.isPlaying && cam.isPlaying);
		gen.SendMessage("StartGenerator");
		Assert.True(gen.clip == hum && gen.loop && gen.isPlaying);
		// On level 5 the ambience is expected to play the inside loop, and MusicCheck to pick
		// FinalLoop over AmbientLoop.
		fader.GoToLevel(5);
		Engine.Frames(12);
		Assert.Same(inside, inA.lastPlayed);
		music.SendMessage("MusicCheck");
		Assert.True(music.clip == final && music.isPlaying && !cam.isPlaying);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// A four-step rotator toward 20 degrees about z, starting at the given step; the arm starts at
	/// step 4 and is expected back at 0 degrees after rotateHerArm.
	/// </summary>
	static Rotator Rot(string name, int step)
	{
		Rotator r = Make(name).AddComponent<Rotator>();
		r.NumSteps = 4; r.Final = new Vector3(0, 0, 20); r.currentStep = step;
		return r;
	}

	// Her hair swings 0..20 degrees; the witch shows 3 s after her arm turns, not before.
	[Fact]
	public void KieraSwingsHerHairAndTheWitchComesAfterHerArm()
	{
		Rotator hair = null, arm = null;
		ShowHide witch = null, light = null;
		KieraAnimator k = null;
		Open(() =>
		{
			k = Make("Kiera").AddComponent<KieraAnimator>();
			k.Hair01 = hair = Rot("hair1", 0);
			k.Hair02 = Rot("hair2", 0);
			k.KieraArm = arm = Rot("arm", 4);
			k.flashLight = light = Panel("flashlight", null, true);
			witch = Panel("witch", null, false);
			// One Mover serves as both WitchTimer and resetTimer; after its 3 s duration, its
			// ActionsAfter shows the witch.
			Mover timer = k.WitchTimer = k.resetTimer = Make("witchTimer").AddComponent<Mover>();
			timer.duration = 3; timer.position = Vector3.one; timer.ActionsAfter.ShowObjects = new[] { witch };
		});
		float lo = 99, hi = -99;
		// Sampling the hair angle over 12 frames catches both ends of the swing, with 1 degree of
		// slack at each end.
		for (int i = 0; i < 12; i++, Engine.Frame())
		{
			lo = Mathf.Min(lo, hair.transform.localEulerAngles.z);
			hi = Mathf.Max(hi, hair.transform.localEulerAngles.z);
		}
		Assert.True(lo < 1 && hi > 19, lo + ".." + hi);
		k.SendMessage("hideWitch");
		Engine.Frames(40);
		Assert.False(witch.Visible);
		k.SendMessage("rotateHerArm");
		Engine.Frames(42);
		Assert.True(witch.Visible && !light.Visible);
		Assert.Equal(0, arm.transform.localEulerAngles.z, 2);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Reads the x texture offset of the second material, the one that uvScroll's materialIndex 1
	/// targets.
	/// </summary>
	static float Scroll(Renderer r) { return r.materials[1].GetTextureOffset("_MainTex").x; }

	// Fireflies fly on the first level only, and none once run_fireflies is 0; water scrolls while drawn.
	[Fact]
	public void FirefliesComeOnTheFirstLevelAndTheWaterScrolls()
	{
		FireFly ff = null;
		Renderer water = null;
		Open(() =>
		{
			ff = Make("fireflies").AddComponent<FireFly>();
			ff.flyObj = Sprite("fly", null, Vector3.zero, 4);
			ff.MaxFireFlies = 3; ff.LocalBounds = new Rect(100, 100, 200, 100); ff.MinDelayBetweenFlyStarts = 1;
			water = Make("water").AddComponent<Renderer>();
			water.sharedMaterials = new[] { new Material(), new Material() };
			uvScroll uv = water.gameObject.AddComponent<uvScroll>();
			uv.materialIndex = 1; uv.uvAnimationRate = new Vector2(0.5f, 0);
		});
		Assert.Equal(3, ff.transform.childCount);
		GameObject fly = GameObject.Find("fireflies/fly(Clone)");
		Assert.False(fly.renderer.enabled);
		Engine.Frames(40);
		Vector3 at = fly.transform.localPosition;
		// LocalBounds spans x 100..300 and y 100..200; the checks allow 2 pixels on either side.
		Assert.True(fly.renderer.enabled && at.x > 98 && at.x < 302 && at.y > 98 && at.y < 202, at.ToString());
		Engine.Frame();
		Assert.NotEqual(at, fly.transform.localPosition);
		// After the fade to level 1, a fly is expected to hold still over 5 frames.
		fader.GoToLevel(1);
		Engine.Frames(12);
		at = fly.transform.localPosition;
		Engine.Frames(5);
		Assert.Equal(at, fly.transform.localPosition);

		float x = Scroll(water);
		Engine.Frames(10);
		Assert.Equal(x + 0.5f, Scroll(water), 3);
		// While the renderer is disabled the offset must not advance; it moves again once the
		// renderer is enabled.
		water.enabled = false;
		Engine.Frames(4);
		Assert.Equal(x + 0.5f, Scroll(water), 3);
		water.enabled = true;
		Engine.Frame();
		Assert.Equal(x + 0.75f, Scroll(water), 3);

		// With run_fireflies stored as 0 in the chapter save, the rebuilt spawner creates no
		// flies.
		GameSave.SetChapterInt("run_fireflies", 0);
		Reload();
		Assert.Equal(0, ff.transform.childCount);
		Assert.Empty(Engine.errors);
	}
}
