/*
 * Keeps a stack of open menu GameObjects and, apart from it, at most one dialogue in
 * currentDialogue. Menu changes and back steps run as coroutines that play the Animator's FadeOut,
 * wait transitionTime, swap which menu is active, then play FadeIn. A dialogue closes by playing
 * its close animation and hiding itself 0.5 s later in WaitAndExit. The Escape key in Update
 * drives back navigation, and GameSettings supplies the unlock state and the UI sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galroza.Utils;

public class MenuManager : MonoSingleton<MenuManager> {
	
	public ParentalGate ParentalGate;
	public RuntimePlatform[] ParentalGatePlatforms;
	public GameObject ExitMenu;
	public GameObject ExitFromMenu;
	public GameObject FishSelectMenu;
	public GameObject LockedDialog;
	
	private GameObject currentDialogue;
	private Stack<GameObject> menus;
	private GameObject silentMenu;
	private Animator animator;

	private bool fishSelectFirstShow = true;
	private float transitionTime = 0.15f;
	private bool enablePrevious = true;
	
	protected override void Awake() {
		base.Awake();
		menus = new Stack<GameObject>();
		animator = GetComponent<Animator>();
	}

	public void Update() {
		// On the ExitFromMenu screen with no dialogue open, Escape opens ExitMenu. In every other
		// case it goes to PreviousMenu, which closes an open dialogue before it pops any menu.
		if (Input.GetKeyUp(KeyCode.Escape) && menus.Count > 0 && menus.Peek() == ExitFromMenu && !MonoSingleton<MenuManager>.Instance.IsShowingDialogue()) {
			MonoSingleton<MenuManager>.Instance.ShowDialogue(ExitMenu);
		}
		else if (Input.GetKeyUp(KeyCode.Escape)) {
			PreviousMenu();
		}
	}

	public void ShowParentalGate(ParentalGateAction action) {
		List<RuntimePlatform> platforms = new List<RuntimePlatform>(ParentalGatePlatforms);
		// On a platform not listed in ParentalGatePlatforms the action runs at once, with no gate.
		if (platforms.Contains(Application.platform)) {
			ParentalGate.SetGateAction(action);
			ShowDialogue(ParentalGate.gameObject);
		}
		else {
			action.PerformAction();
		}
	}
	
	public void ChangeMenu(GameObject menuObject) {
		ChangeMenuSilent(menuObject);
		
		MonoSingleton<GameSettings>.Instance.PlayUIClick();
	}
	
	public bool IsShowingDialogue() {
		return currentDialogue != null;
	}

	public bool IsShowingDialogue(string name) {
		return IsShowingDialogue() && currentDialogue.name == name;
	}
	
	/// <summary>
	/// Skips a repeat of the top menu; an open dialogue (such as the parental gate) is closed first,
	/// and the menu changes once WaitAndExit has cleared it.
	/// </summary>
	private IEnumerator ChangeMenuFade(GameObject menuObject) {
		if (menus.Count > 0 && menus.Peek() == menuObject) {
			yield break;
		}
		
		if (currentDialogue != null) {
			ExitDialogue(true);
			yield return new WaitForSeconds(0.5f);
		}
		
		if (menus.Count > 0) {
			animator.Play("FadeOut");
			yield return new WaitForSeconds(transitionTime);
			menus.Peek().SetActive(false);
		}
		
		if (silentMenu != null) {
			animator.Play("FadeOut");
			yield return new WaitForSeconds(transitionTime);
			silentMenu.SetActive(false);
			silentMenu = null;
		}
		
		animator.Play("FadeIn");
		
		menus.Push(menuObject);
		menus.Peek().SetActive(true);
		
		bool unlocked = MonoSingleton<GameSettings>.Instance.IsGameUnlocked();
		
		// The locked dialog opens at most once per manager, and only while locked. Launch count
		// must exceed the delay strictly: with DelayPopupToMinAppLoads 3 it first appears on
		// launch 4. Seeing the menu once while unlocked also uses up this chance.
		if (unlocked == false && fishSelectFirstShow == true && menuObject == FishSelectMenu && MonoSingleton<OnlineSettings>.Instance.FirstMenuPopup == true && MonoSingleton<GameSettings>.Instance.GetLaunchCount() > MonoSingleton<OnlineSettings>.Instance.DelayPopupToMinAppLoads) {
			fishSelectFirstShow = false;
			ShowDialogueSilent(LockedDialog);
		}
		else if (unlocked) {
			fishSelectFirstShow = false;
		}
	}
	
	public void ChangeMenuSilent(GameObject menuObject) {
		StartCoroutine(ChangeMenuFade(menuObject));
	}
	
	public void ShowDialogue(GameObject dialogObject) {
		ShowDialogueSilent(dialogObject);
		
		MonoSingleton<GameSettings>.Instance.PlayUIClick();
	}
	
	public void ShowDialogueSilent(GameObject dialogObject) {
		// Showing the dialogue that is already open does nothing. A different one first closes the
		// current one silently.
		if (dialogObject == currentDialogue) {
			return;
		}
		
		if (currentDialogue != null) {
			ExitDialogue(true);
		}
		
		currentDialogue = dialogObject;
		currentDialogue.SetActive(true);
	}
	
	public void ExitDialogue(bool silent) {
		if (currentDialogue == null) {
			return;
		}
		
		Animator anim = ObjectUtils.GetComponentInChildren<Animator>(currentDialogue);

		// The close animation plays only for a controller named Popup that is not still in its
		// Popup state. Otherwise the dialogue is just hidden after the delay.
		if (anim.runtimeAnimatorController.name == "Popup") {
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Popup")) {
				anim.Play("Close");
			}
		}
		StartCoroutine(WaitAndExit(currentDialogue));
		
		if (!silent) {
			MonoSingleton<GameSettings>.Instance.PlayUIClose();
		}
	}
	
	private IEnumerator WaitAndExit(GameObject dialogue) {
		yield return new WaitForSeconds(0.5f);
		dialogue.SetActive(false);
		// A new dialogue may have been shown during the 0.5 s wait, so only the same object is
		// cleared.
		if (currentDialogue == dialogue) {
			currentDialogue = null;
		}
	}
	
	public void PreviousMenu() {

		if (!enablePrevious) {
			return;
		}

		MonoSingleton<GameSettings>.Instance.PlayUIClose();
		StartCoroutine(PreviousMenuFade());
	}
	
	private IEnumerator PreviousMenuFade() {
		if (currentDialogue != null) {
			ExitDialogue(false);
			yield break;
		}
		
		// The bottom menu is never popped, so there is always a menu to return to.
		if (menus.Count == 0 || menus.Count == 1) {
			yield break;
		}
		
		animator.Play("FadeOut");
		GameObject prevMenu = menus.Pop();

		// While this is false, PreviousMenu returns at once, so a second Escape during the fade
		// cannot pop another menu.
		enablePrevious = false;
		
		yield return new WaitForSeconds(transitionTime);
		prevMenu.SetActive(false);
		
		animator.Play("FadeIn");
		
		if (menus.Count > 0) {
			menus.Peek().SetActive(true);
		}

		enablePrevious = true;
	}
}
