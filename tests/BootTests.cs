using UnityEngine;
using Xunit;

public class BootTests : Scene
{
	[Fact]
	public void QuickLoaderBootsTheTitleAndSceneMergerAddsTheInterface()
	{
		bool titleBuilt = false, interfaceBuilt = false;
		Engine.RegisterScene("title", () => { titleBuilt = true; Make("sceneController").AddComponent<SceneMerger>(); });
		Engine.RegisterScene("interfaceElements", () => { interfaceBuilt = true; });
		Engine.Build(() => Make("boot").AddComponent<quickLoader>());

		Engine.Frame();
		Assert.True(titleBuilt);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Null(GameObject.Find("boot"));

		Engine.Frame();
		Assert.True(interfaceBuilt);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("sceneController"));
	}
}
