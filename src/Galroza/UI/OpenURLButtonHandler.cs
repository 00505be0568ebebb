using UnityEngine;
using UnityEngine.UI;
using Galroza.UI;

namespace Galroza.UI
{
	/// <summary> Handle a button's click event to open a URL. </summary>
	public class OpenURLButtonHandler : Galroza.UI.ButtonHandler
    {
		/// <summary> The URL to open. </summary>
		public string URL = string.Empty;

		/// <summary> Called by Unity when we recieve a click event, we launch a URL that is set on the object. </summary>
		protected override void OnClick()
		{
			// URL is read at click time, so changes made after Awake take effect.
			Application.OpenURL(URL);
		}
    }
} // End of namespace Galroza.UI
