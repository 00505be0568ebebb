/*
 * Makes the attached Button open the locked-item dialog for its category through ItemSelectors
 * when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetLockedAction : MonoBehaviour
{
    public ItemSelectHelper.ItemType itemSelectType;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<ItemSelectors>.Instance.ShowLockedDialog(itemSelectType);
        });
    }
}
