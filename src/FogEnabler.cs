/*
 * Turns fog on or off for this camera's render only, restoring the previous global setting
 * afterwards.
 */
using UnityEngine;

public class FogEnabler : MonoBehaviour
{
    public bool enable = true;
    bool revertFogState;
    public void OnPreRender()
    {        
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = enable;
    }
    public void OnPostRender()
    {
        RenderSettings.fog = revertFogState;
    }
}
