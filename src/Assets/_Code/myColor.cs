/*
 * Converts 0–255 channel values to a Color, with alpha 255 by default. Example: (255, 128, 0)
 * gives (1, about 0.502, 0, 1).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class myColor {

	const float multiple = 1f / 255f;

	public static Color GetColor(int r, int g, int b, int a = 255)
	{
		return new Color (r * multiple, g * multiple, b * multiple, a * multiple);
	}
}
