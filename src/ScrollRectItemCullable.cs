using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Keeps this item's layout size while its CullableItems are deactivated, by reporting through
/// ILayoutElement the sizes captured just before culling.
/// </summary>
public class ScrollRectItemCullable : MonoBehaviour, ILayoutElement
{
	#region Private Variables

	ScrollRect parentScrollRect = null;

	RectTransform contentRectTransform = null;
	RectTransform rectTransform = null;

	bool zeroed = false;
	bool wasVisible = false;

	#endregion //Private Variables

	[SerializeField]
	/// <summary> The list of items to cull.  Members of this list will have SetActive() called on them when culling occurs. </summary>
	List<GameObject> CullableItems = new List<GameObject>();

	public bool Zeroed { get { return zeroed; } set { zeroed = value; } }

	/// <summary> Called by Unity when the object spawns. </summary>
	protected void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		parentScrollRect = Galroza.Utils.ObjectUtils.GetComponentInParent<ScrollRect>(gameObject);
		contentRectTransform = parentScrollRect.GetComponent<RectTransform>();

		// Forced first pass so the items match the starting scroll position even when it agrees
		// with wasVisible's default of false.
		CullContent(true);
	}

	/// <summary> Called by Unity once every update frame. </summary>
	void Update()
	{
		CullContent(false);
	}

	/// <summary> Culls the object if it is not visible inside the scroll rect.  Optionaly forcing an update. </summary>
	/// <param name="forceUpdate">True to force the visiblity setting to be updated, false to update only when the visibility changed.</param>
	private void CullContent(bool forceUpdate)
	{
		if (CullableItems.Count == 0)
		{
			return;
		}

		if (parentScrollRect == null)
		{
			return;
		}

		// Viewport in its own local space, spanning x from 0 to width and y from -height to 0, so
		// its top edge sits at y = 0.
		Rect contentBounds = new Rect(0f, -contentRectTransform.rect.height, contentRectTransform.rect.width, contentRectTransform.rect.height);
		Vector2 childPos = (Vector2)rectTransform.localPosition;
		// Shifts the item by the content's scroll offset and moves from its centre to its
		// lower-left corner. For example, an item at (50, -30) that is 100 by 40, under content at
		// (0, 200), gives posX 0 and posY 150.
		float posX = childPos.x + parentScrollRect.content.localPosition.x - (rectTransform.rect.width * .5f);
		float posY = childPos.y + parentScrollRect.content.localPosition.y - (rectTransform.rect.height * .5f);

		Rect childContentRect = new Rect(posX, posY, rectTransform.rect.width, rectTransform.rect.height);

		// At least 1 unit each way, so a zero-sized item still has an area to test for overlap.
		childContentRect.width = Mathf.Max(childContentRect.width, 1.0f);
		childContentRect.height = Mathf.Max(childContentRect.height, 1.0f);

		bool childContentRectInContentBounds = contentBounds.Overlaps(childContentRect);

		// update visiblity only if it changed (i.e. when scroll position changes)
		if (childContentRectInContentBounds == wasVisible && forceUpdate == false)
		{
			return;
		}

		wasVisible = childContentRectInContentBounds;

		if (childContentRectInContentBounds == true)
		{
			foreach (GameObject item in CullableItems)
			{
				// If this object is in the list, a visible pass stops here and leaves any later
				// items unchanged.
				if (item == gameObject)
				{
					return;
				}
				else
				{
					item.SetActive(true);
				}
			}
		}
		else
		{
			// Sizes must be captured before the items are deactivated, while the content still has
			// its full layout.
			CalculateLayoutInputHorizontal();
			CalculateLayoutInputVertical();

			foreach (GameObject item in CullableItems)
			{
				// Deactivating this object would also stop its own Update, so it is refused. Items
				// listed before it have already been deactivated.
				if (item == gameObject)
				{
					string hierarchyPath = Galroza.Utils.ObjectUtils.GetGameObjectPath(gameObject);
					DebugOutput.LogError(string.Format("Cannot cull the object containing the ScrollRectItemCullable on object '{0}'", hierarchyPath));
					return;
				}
				else
				{
					item.SetActive(false);
				}
			}
		}
	}

	#region ILayoutElement Interface

	/// <summary>
	/// The highest priority makes layout take these values over the other layout elements on this
	/// object.
	/// </summary>
	public virtual int layoutPriority { get { return int.MaxValue; } }

	/// <summary>
	/// Zeroed collapses every dimension to 0, whatever sizes were captured.
	/// </summary>
	public virtual float flexibleHeight { get { return zeroed ? 0 : sizeFlexible.y; } }
	public virtual float flexibleWidth { get { return zeroed ? 0 : sizeFlexible.x; } }

	public virtual float minHeight { get { return zeroed ? 0 : sizeMin.y; } }
	public virtual float minWidth { get { return zeroed ? 0 : sizeMin.x; } }

	public virtual float preferredHeight { get { return zeroed ? 0 : sizePreferred.y; } }
	public virtual float preferredWidth { get { return zeroed ? 0 : sizePreferred.x; } }
	#endregion ILayoutElement Interface

	#region ILayoutable Interface
	/// <summary> Overrides the preferred size utilized when something is culled. </summary>
	Vector2 sizePreferred = Vector2.zero;
	/// <summary> Overrides the minimum size utilized when something is culled. </summary>
	Vector2 sizeMin = Vector2.zero;
	/// <summary> Overrides the flexible size utilized when something is culled. </summary>
	Vector2 sizeFlexible = Vector2.zero;

	/// <summary> Gets called on culling. </summary>
	public void CalculateLayoutInputHorizontal()
	{
		if (IsCulled()) return;
		// Disabled while measuring so LayoutUtility skips this component and reads what the other
		// layout elements report, instead of its own cached sizes.
		enabled = false;

		sizeFlexible.x = LayoutUtility.GetFlexibleWidth(transform as RectTransform);
		sizePreferred.x = LayoutUtility.GetPreferredWidth(transform as RectTransform);
		sizeMin.x = LayoutUtility.GetMinWidth(transform as RectTransform);

		enabled = true;
	}

	/// <summary> Gets called on culling. </summary>
	public void CalculateLayoutInputVertical()
	{
		if (IsCulled()) return;
		enabled = false;

		sizeFlexible.y = LayoutUtility.GetFlexibleHeight(transform as RectTransform);
		sizePreferred.y = LayoutUtility.GetPreferredHeight(transform as RectTransform);
		sizeMin.y = LayoutUtility.GetMinHeight(transform as RectTransform);

		enabled = true;
	}

	bool IsCulled()
	{
		if (CullableItems.Count == 0) return false;
		// Only the first item decides. Once it is inactive, the cached sizes are kept rather than
		// re-measured from hidden content.
		return !CullableItems[0].activeInHierarchy;
	}
	#endregion ILayoutable Interface
}
