/// <summary>
/// Singleton that routes calls for an item category to its ItemSelect, so buttons only need the
/// category type. Awake packs the five selector fields into an array indexed by the ItemType value,
/// so the enum's order must match that array. Each method casts the type to int and forwards the
/// call to that selector.
/// </summary>
public class ItemSelectors : MonoSingleton<ItemSelectors>
{
    public FishItemSelect FishSelector;
    public ParticleItemSelect ParticleSelector;
    public BackgroundItemSelect BackgroundSelector;
    public NumberOfFishItemSelect NumberOfFishSelector;
    public SceneItemSelect SceneSelector;

    private ItemSelect[] itemSelectors;

    protected override void Awake()
    {
        base.Awake();
        // This order maps ItemType values to selectors, so an empty field fails when its type is
        // used.
        itemSelectors = new ItemSelect[]
        {
            FishSelector,
            ParticleSelector,
            BackgroundSelector,
            NumberOfFishSelector,
            SceneSelector
        };
    }

    public UnityEngine.GameObject GetItemContainer(ItemSelectHelper.ItemType itemSelectType)
    {
        return itemSelectors[(int)itemSelectType].ItemContainer;
    }

    public void SelectItem(ItemSelectHelper.ItemType itemSelectType, UnityEngine.GameObject item, bool quiet)
    {
        itemSelectors[(int)itemSelectType].SelectItem(item, quiet);
    }

    public void ShowLockedDialog(ItemSelectHelper.ItemType itemSelectType)
    {
        itemSelectors[(int)itemSelectType].ShowLockedDialog();
    }

    public void ShowUnlockableDialog(ItemSelectHelper.ItemType itemSelectType)
    {
        itemSelectors[(int)itemSelectType].SelectUnlockable();
    }
}
