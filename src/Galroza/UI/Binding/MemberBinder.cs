using System.Reflection;
using UnityEngine;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// Writes the value that Source points at into TargetMember of Target (a Text's text, a
	/// GameObject's SetActive, a property), when enabled and whenever the value changes. The value
	/// is converted to the member's type.
	/// </summary>
	public class MemberBinder : MonoBehaviour
	{
		public BindReference Source = new BindReference();
		public Object Target;
		public string TargetMember;

		private IBindable bindable;

		void OnEnable()
		{
			bindable = Source.GetBindable();
			if (bindable != null)
			{
				bindable.ValueChanged += Apply;
			}
			Apply();
		}

		void OnDisable()
		{
			if (bindable != null)
			{
				bindable.ValueChanged -= Apply;
			}
		}

		void Apply()
		{
			MemberInfo member = BindingUtils.GetMemberInfo(Target.GetType(), TargetMember);
			BindingUtils.SetMemberValue(member, Target, Source.GetValue(BindingUtils.UnderlyingSetType(member) ?? typeof(object)));
		}
	}
}
