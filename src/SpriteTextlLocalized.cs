using UnityEngine;

// One UI string in English, French and German; puts the system language's string into
// the EZ GUI SpriteText on the same object.
public class SpriteTextlLocalized : MonoBehaviour
{
	public string en;
	public string fr;
	public string de;

	void Start()
	{
		SpriteText sprite = GetComponent<SpriteText>();
		// Without a SpriteText on this object nothing is set. German is tested before French, and
		// any other language gets en.
		if (sprite != null)
		{
			if (Utils.IsGerman())
			{
				sprite.Text = de;
			}
			else if (Utils.IsFrench())
			{
				sprite.Text = fr;
			}
			else
			{
				sprite.Text = en;
			}
		}
	}
}
