using UnityEngine;

/// <summary>
/// A fish count held on an object. The default of 10 matches FishPooler.NumberOfFish.
/// </summary>
public class NumberOfFishSettings : MonoBehaviour {
    public int NumberOfFish = 10;
}
