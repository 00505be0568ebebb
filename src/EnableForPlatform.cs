/*
 * Keeps its GameObject active only on the listed platforms, or, with disableForPlatform set, only
 * on unlisted ones, deciding once at start.
 */
using UnityEngine;

public class EnableForPlatform : MonoBehaviour {

    public bool disableForPlatform = false;

    public RuntimePlatform[] Platforms = { RuntimePlatform.Android };

    void Start () {
        bool disable = false;
        foreach(RuntimePlatform p in Platforms)
        {
            if(p == Application.platform)
            {
                disable = true;
                break;
            }
        }

        if((!disable && !disableForPlatform) || (disable && disableForPlatform) )
            gameObject.SetActive(false);


    }

    
}
