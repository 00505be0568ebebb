/*
 * Copies the text of the container item that matches this object's parent, so an icon can preview
 * a text item.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextPreview : MonoBehaviour
{
    public ItemSelectHelper.ItemType itemSelectType;

    // Use this for initialization
    public void Start()
    {
        var container = MonoSingleton<ItemSelectors>.Instance.GetItemContainer(itemSelectType);
        // The parent's name must parse as an item index, so "3" reads child 3; an index past the
        // container's children leaves the text unchanged.
        var index = int.Parse(gameObject.transform.parent.name);
        if (index >= container.transform.childCount)
        {
            return;
        }

        var item = container.transform.GetChild(index).gameObject;
        var text = item.GetComponent<Text>();
        // An item without a Text component leaves this text as it is.
        if (text != null)
        {
            // add text preview value
            GetComponent<Text>().text = text.text;
        }
    }
}
