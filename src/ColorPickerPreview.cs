/*
 * Copies playerSettings.ObjectColor onto this object's Image every frame, so the preview tracks
 * picker changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerPreview : MonoBehaviour
{
	Image _targetImage;
    public PlayerSettings playerSettings;

	void Start()
	{
		_targetImage = GetComponent<Image>();
	}

	public void Update()
	{
        _targetImage.color = playerSettings.ObjectColor;
	}
}
