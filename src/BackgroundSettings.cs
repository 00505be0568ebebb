/*
 * Holds the background and sand colours that GameOptions applies as its defaults.
 */
using UnityEngine;

public class BackgroundSettings : MonoBehaviour {
    public Color32 colour = new Color32();
    public Color32 sandColour = new Color32();
}
