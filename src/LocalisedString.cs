/*
 * Sets the attached Text to the Language entry for key once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalisedString : MonoBehaviour 
{
    public string key = string.Empty;
    
    void Start()
    {
        GetComponent<Text>().text = Language.Get(key);  
    }
}
