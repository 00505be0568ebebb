/*
 * Each frame, shows ActionIcon and hides LockIcon while FishUnlocker's ShowCollect is true, and
 * the reverse when it is false, acting only on a change.
 */
using UnityEngine;

public class LockIconUpdate : MonoBehaviour 
{
    public GameObject LockIcon;
    public GameObject ActionIcon;
 
    /// <summary>
    /// Starts false, so a false value at launch leaves the icons as placed.
    /// </summary>
    private bool previousShowCollect;
    
    // Update is called once per frame
    public void Update () 
    {
        var showCollect = MonoSingleton<FishUnlocker>.Instance.ShowCollect.Value;
        if (previousShowCollect != showCollect)
        {
            LockIcon.SetActive(!showCollect);
            ActionIcon.SetActive(showCollect);
            previousShowCollect = showCollect;
        }
    }
}
