/*
 * On click, asks ItemSelectors to toggle this button's own object in its category's selector, with
 * quiet set to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSelectAction : MonoBehaviour
{
    public ItemSelectHelper.ItemType itemSelectType;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<ItemSelectors>.Instance.SelectItem(itemSelectType, gameObject, false);
        });
    }
}
