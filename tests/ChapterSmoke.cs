using UnityEngine;
using Xunit;

public class ChapterSmoke : Chapter
{
	[Fact]
	public void Opens()
	{
		Open(() =>
		{
			GameObject item = Sprite("scene_crowbar", levels[0].transform, new Vector3(300, 400, 0), 50);
			ScreenToInventory s = item.AddComponent<ScreenToInventory>();
			s.Inventory = Inventory_Items_t.crowbar;
			s.SceneItem = Scene_Items_t.scene_crowbar_scene13;
		});
		Assert.Empty(Engine.errors);
		Assert.True(levels[0].GetComponent<ShowHide>().Visible);
		Tap(GameObject.Find("scene_crowbar"));
		Engine.Frames(20);
		Assert.Empty(Engine.errors);
		Assert.Equal("You picked up the crowbar.", Shown);
		Assert.True(inventory.HasInventoryItem(Inventory_Items_t.crowbar));
		fader.GoToLevel(2);
		Engine.Frames(12);
		Assert.Empty(Engine.errors);
		Assert.Equal(2, fader.currentLevel);
		Reload();
		Assert.Equal(2, LevelFader.instance.currentLevel);
		Assert.True(InventoryController.instance.HasInventoryItem(Inventory_Items_t.crowbar));
		Assert.Null(GameObject.Find("scene_crowbar"));
		Assert.Empty(Engine.errors);
	}
}
