/*
 * Hides the sprite by making it fully transparent when its width or height drops below 4, and
 * restores the color captured at Start otherwise. The check runs on the widget's onChange, which
 * is subscribed only while the component is enabled.
 */
using UnityEngine;

public class UIDisableSpriteIfTooSmall : MonoBehaviour
{
	private UISprite spriteComponent;

	private Color startColor;

	private void Start()
	{
		spriteComponent = GetComponent<UISprite>();
		startColor = spriteComponent.color;
	}

	private void OnEnable()
	{
		GetComponent<UIWidget>().onChange += UpdateSize;
	}

	private void OnDisable()
	{
		GetComponent<UIWidget>().onChange -= UpdateSize;
	}

	private void Update()
	{
	}

	private void UpdateSize()
	{
		// For example, a 3 by 20 sprite is hidden and a 4 by 4 sprite is shown.
		if (spriteComponent.height < 4 || spriteComponent.width < 4)
		{
			spriteComponent.color = new Color(0f, 0f, 0f, 0f);
		}
		else
		{
			spriteComponent.color = startColor;
		}
	}
}
