using UnityEngine;
using UnityEngine.UI;

public class GridLayoutScaler : MonoBehaviour {

	void Start () {
		var canvasScaler = GetComponentInParent<CanvasScaler>();
		var gridLayout = GetComponent<GridLayoutGroup>();

		// Depending on the resolution of the device it may require a larger
		// cell size to show all the available prefabs
		float ratio = (float)Screen.height / canvasScaler.referenceResolution.y;
		var scaledSize = new Vector2(gridLayout.cellSize.x*ratio, gridLayout.cellSize.y*ratio);
		
		// Resize, add the lost size difference to the spacing
		var sizeDiff = gridLayout.cellSize - scaledSize;
		gridLayout.cellSize = scaledSize;		
		// Spacing grows by the amount the cells shrank, keeping the pitch unchanged. For example,
		// at 1080 against a 1920 reference, a 200 cell becomes 112.5 and spacing gains 87.5.
		gridLayout.spacing = gridLayout.spacing + sizeDiff;
	}
}
