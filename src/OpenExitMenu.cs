/*
 * Holds a reference to an exit menu object; Start and Update do nothing.
 */
using UnityEngine;

public class OpenExitMenu : MonoBehaviour
{
    public GameObject ExitMenu;

    void Start()
    {
    }

    void Update()
    {
    }
}
