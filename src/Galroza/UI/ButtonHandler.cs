using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Galroza.UI
{
	/// <summary> This class routes the button to it's OnClick event arg.  Simplifies deriving and using with prefabs. </summary>
	[RequireComponent(typeof(Button))]
	abstract public class ButtonHandler : MonoBehaviour
	{
		#region Private Data
            private Button button;
		#endregion
		
		#region Protected Implementations
		/// <summary> Event handler for when the button is clicked. </summary>
		abstract protected void OnClick();
		#endregion

		#region Private Implementations
		/// <summary> Called by Unity when the object spawns, it locates and registers the button's click event with OnClick. </summary>
		protected virtual void Awake()
		{
            button = GetComponent<Button>();
            // Registered once in Awake, so OnClick keeps firing while this component is disabled.
            // Overrides of Awake must call base or the button stays unbound.
            button.onClick.AddListener(OnClick);
        }
		/// <summary> Called by Unity when the object de-spawns, it un-registers the button's click event from OnClick. </summary>
		protected virtual void OnDestroy()
		{
			// Overrides of OnDestroy must call base so the listener is removed.
			button.onClick.RemoveListener(OnClick);

        }
		#endregion
	}
} // End of namespace Galroza.UI
