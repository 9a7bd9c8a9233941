/*
 * Each frame, a sprite whose bounds' bottom sits lower on screen gets a higher sorting order, so
 * it draws in front.
 */
using UnityEngine;

public class ObjectSortingOrder : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;

	public int offset = 50;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		if (Camera.main != null)
		{
			spriteRenderer.sortingOrder = (int)(Camera.main.WorldToScreenPoint(spriteRenderer.bounds.min).y * -1f * 0.0625f) + offset;
		}
	}
}
