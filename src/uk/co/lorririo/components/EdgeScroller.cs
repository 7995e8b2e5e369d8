/*
 * Builds a screen rectangle inset on each side by BoundryThreshold times the shorter screen side.
 * It records the mouse position the first time the cursor falls outside that rectangle and clears
 * it when the left button is released.
 */
using UnityEngine;

namespace uk.co.lorririo.components
{
	public class EdgeScroller : MonoBehaviour
	{
		public CameraController CameraController;
		public float BoundryThreshold;
		
		private Rect boundry;
		private Vector3 previousMousePosition;

		void Start()
		{
			var isWidthBigger = (Screen.width > Screen.height) ? true : false;
			var boundaryMin = (isWidthBigger) ? Screen.height : Screen.width ;

			// For example, on a 1920x1080 screen with a threshold of 0.05, the inset is 54 and the
			// rectangle is 1812x972.
			var scaleFactor = boundaryMin * BoundryThreshold;

			boundry = new Rect(new Vector2(scaleFactor, scaleFactor), new Vector2(Screen.width - (2 * scaleFactor), Screen.height - (2 * scaleFactor)));
		}

		void Update()
		{
			if(!boundry.Contains(Input.mousePosition) && previousMousePosition == Vector3.zero)
			{
				previousMousePosition = Input.mousePosition;
				return;
			}

			if (Input.GetMouseButtonUp(0))
			{
				previousMousePosition = Vector3.zero;
			}
		}

	}
}
