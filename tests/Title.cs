using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The example host's `title` scene (Program.BuildTitle), booted by quickLoader as the program boots
// it; a button's message sent as the program sends it (Program.Press).
public abstract class Title : Scene
{
	protected TitleController title;
	protected const TitleController.Version Google = TitleController.Version.Android_Free;

	// version: set in the scene before it wakes; more: what else the scene holds
	protected void Boot(TitleController.Version version = Google, Action more = null)
	{
		Engine.RegisterScene("title", () =>
		{
			Program.BuildTitle();
			Program.title.GameVersion = version;
			if (more != null) more();
		});
		Engine.Build(() => Make("quickLoader").AddComponent<quickLoader>());
		Engine.Frames(3);
		title = Program.title;
	}

	protected void Press(string message) { Assert.True(Program.Press(message)); Engine.Frames(2); title = Program.title; }
	protected void AddPlayer(string typed) { Press("newPlayer"); iPhoneKeyboard.Type(typed); Engine.Frames(2); }
	protected static bool Shown(string name) { return GameObject.Find(name).GetComponent<ShowHide>().Visible; }
	protected string Current { get { return title.CurrentPlayer.Text; } }
	protected string[] Slots() { return title.PlayerSlotList.Select(s => s.Text).Where(t => t != "").ToArray(); }
}
