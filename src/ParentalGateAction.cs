/*
 * Runs the action chosen in the Inspector once the parental gate is passed. Menu and dialogue
 * actions hand ActionObject to MenuManager. OpenBuy, OpenFB and OpenRate call GameSettings and
 * then close the current dialogue.
 */
using UnityEngine;

public class ParentalGateAction : MonoBehaviour
{
    public enum ActionType { OpenFB, OpenBuy, OpenRate, ChangeMenu, ShowDialogue }
    public ActionType Action = ActionType.ChangeMenu;
    public GameObject ActionObject;

    public void PerformAction()
    {
        switch (Action)
        {
            // ActionObject is read only by ChangeMenu and ShowDialogue.
            case ActionType.ChangeMenu:
                MonoSingleton<MenuManager>.Instance.ChangeMenu(ActionObject);
                break;
            case ActionType.ShowDialogue:
                MonoSingleton<MenuManager>.Instance.ShowDialogue(ActionObject);
                break;
            case ActionType.OpenBuy:
                MonoSingleton<GameSettings>.Instance.OpenBuyGame();
                MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
                break;
            case ActionType.OpenFB:
                MonoSingleton<GameSettings>.Instance.OpenFB();
                MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
                break;
            case ActionType.OpenRate:
                MonoSingleton<GameSettings>.Instance.RateGame();
                MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
                break;
            default:
                break;
        }
    }
}
