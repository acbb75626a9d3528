using UnityEngine;

// The on-screen text line for looks, hints, pickups and cut-scene captions.
// It writes into the EZ GUI SpriteText on the same object; the text stays until replaced or cleared.
public class HeadsUpText : MonoBehaviour
{
	//singleton
	private static HeadsUpText s_Instance = null;

	public static HeadsUpText instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(HeadsUpText)) as HeadsUpText;
			}
			return s_Instance;
		}
	}

	public void ShowText(string text)
	{
		SpriteText sprite = GetComponent<SpriteText>();
		if (sprite != null)
		{
			// A null text is shown as empty. Without a SpriteText on this object, nothing happens.
			sprite.Text = (text == null) ? string.Empty : text;
		}
	}

	public void ClearText()
	{
		ShowText(string.Empty);
	}
}
