/*
 * Copies the sprite and colour of one item from the matching selector container, picking the child
 * whose index is this object's parent name; for example, a parent named 3 shows child 3.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ItemPreview : MonoBehaviour {

	public ItemSelectHelper.ItemType itemSelectType;
	// Use this for initialization
	public void Start () {
		var container = MonoSingleton<ItemSelectors>.Instance.GetItemContainer(itemSelectType);	
		int index = int.Parse(gameObject.transform.parent.name);

		if (index >= container.transform.childCount) {
			return;
		}

		var go = container.transform.GetChild(index).gameObject;
		var image = go.GetComponent<Image>();

		if (image != null) {
			GetComponent<Image>().overrideSprite = image.sprite;
			GetComponent<Image>().color = image.color;
		}
	}
}
