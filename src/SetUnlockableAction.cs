/*
 * On click, fires the OnUnlockableSelect event of its category's selector through ItemSelectors.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUnlockableAction : MonoBehaviour
{
    public ItemSelectHelper.ItemType itemSelectType;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<ItemSelectors>.Instance.ShowUnlockableDialog(itemSelectType);
        });
    }
}
