/*
 * Tints a pressed button's Background sprite and Label text orange and remembers both, so
 * ResetButtonColor can turn the same widgets white again.
 */
using UnityEngine;

public class ButtonColor : MonoBehaviour
{
	UISprite 	spriteButton;
	UILabel		labelButton;

	public void PressButton(GameObject _obj)
	{
		// Clearing first keeps widgets from an earlier press from being whitened later when this
		// button lacks one of the children.
		spriteButton = null;
		labelButton = null;

		Transform child = _obj.transform.Find("Background");
		if (child != null) {
			spriteButton = child.GetComponent<UISprite>();	// image
			if (spriteButton != null) {
				spriteButton.color = Defs.ColorOrange;
			}
		}

		child = _obj.transform.Find("Label");
		if (child != null) {
			labelButton = child.GetComponent<UILabel>();		// text
			if (labelButton != null) {
				labelButton.color = Defs.ColorOrange;
			}
		}
	}

	public void ResetButtonColor()
	{
		if (spriteButton != null) {
			spriteButton.color = Color.white;
		}
		if (labelButton != null) {
			labelButton.color = Color.white;
		}
	}
}
