/*
 * Copies the text of the InputField on the same object into two bindable values: the text itself
 * and whether it is empty. Awake caches the field. The change listener is attached only while the
 * component is enabled, so edits made while it is disabled are not copied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Galroza.UI.Binding;

namespace Galroza.UI
{
    [RequireComponent(typeof(InputField))]
    public class InputFieldBinder : MonoBehaviour
    {
        #region Public Data Types

        public Bindable<string> Text = new Bindable<string>();
        public Bindable<bool> IsEmpty = new Bindable<bool>();
        #endregion
        #region Private Data
        private InputField inputField;

        #endregion

        #region Public Implementations
        #endregion

        #region Private Implementations

        public void Awake()
        {
            inputField = GetComponent<InputField>();
        }

        protected void OnEnable()
        {
            inputField.onValueChanged.AddListener(OnValueChanged);
        }

        protected void OnDisable()
        {
            inputField.onValueChanged.RemoveListener(OnValueChanged);
        }

        public void OnValueChanged(string text)
        {
            Text.Value = text;
            // string.IsNullOrEmpty counts both null and "" as empty.
            IsEmpty.Value = string.IsNullOrEmpty(text);
        }
        #endregion
    }//end class
} // End of namespace
