/*
 * Switches one scene between its normal and classic objects and loads its lightmap.
 */
using UnityEngine;

public class SceneId : MonoBehaviour
{
    public int id;
    public GameObject Normal;
    public GameObject Classic;
    public Texture2D lightmap;

    public void NormalMode(bool classicEnabled, bool enabled)
    {
        // Classic shows only when the scene is enabled and classic is on; classic on with the
        // scene disabled shows Normal.
        var value = classicEnabled && enabled;
        Normal.SetActive(!value);
        Classic.SetActive(value);
        if (enabled && lightmap != null)
        {

            var lightmapData = new LightmapData();
            // The lightmap field only gates this; id 0 loads
            // Scenes/Main/Scene1/Lightmap-0_comp_light, replacing all lightmaps.
            lightmapData.lightmapLight = Resources.Load("Scenes/Main/Scene" + (id + 1) + "/Lightmap-0_comp_light") as Texture2D;
            LightmapSettings.lightmaps = new LightmapData[]{ lightmapData };
        }
    }
}
