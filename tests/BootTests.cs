/*
 * Checks the boot path. quickLoader loads the registered title scene on the first frame and its
 * own object is gone. Within three more frames the title's SceneMerger adds interfaceElements
 * exactly once, while the loaded level name stays title.
 */
using UnityEngine;
using Xunit;

public class BootTests : Scene
{
	[Fact]
	public void QuickLoaderBootsTheTitleAndSceneMergerAddsTheInterface()
	{
		bool titleBuilt = false;
		int interfaceBuilt = 0;
		Engine.RegisterScene("title", () => { titleBuilt = true; Make("sceneController").AddComponent<SceneMerger>(); });
		Engine.RegisterScene("interfaceElements", () => { interfaceBuilt++; });
		Engine.Build(() => Make("boot").AddComponent<quickLoader>());

		Engine.Frame();
		Assert.True(titleBuilt);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Null(GameObject.Find("boot"));

		Engine.Frames(3);
		Assert.Equal(1, interfaceBuilt);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("sceneController"));
	}
}
