using System;
using UnityEngine;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// A serialized reference to a member of another object, by the object and the member's name:
	/// usually a Bindable, such as a node's output. A Bindable is read through to its value.
	/// </summary>
	[Serializable]
	public class BindReference
	{
		public UnityEngine.Object Target;
		public string MemberName;

		public bool IsSet
		{
			get { return Target != null && !string.IsNullOrEmpty(MemberName); }
		}

		/// <summary>
		/// The Bindable the member holds, or null when it holds none.
		/// </summary>
		public IBindable GetBindable()
		{
			return IsSet ? MemberValue() as IBindable : null;
		}

		/// <summary>
		/// An unset reference, or a null value, gives T's default.
		/// </summary>
		public T GetValue<T>()
		{
			object value = GetValue(typeof(T));
			return value == null ? default(T) : (T)value;
		}

		/// <summary>
		/// The value converted to type: anything becomes a string, and numbers convert to other
		/// numbers; a value that cannot convert gives null.
		/// </summary>
		public object GetValue(Type type)
		{
			if (!IsSet)
			{
				return null;
			}
			object value = MemberValue();
			IBindable bindable = value as IBindable;
			if (bindable != null)
			{
				value = bindable.BoxedValue;
			}
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type == typeof(string))
			{
				return value.ToString();
			}
			if (!(value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(type))
			{
				return null;
			}
			try
			{
				return Convert.ChangeType(value, type);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				return null;
			}
		}

		private object MemberValue()
		{
			return BindingUtils.GetMemberValue(BindingUtils.GetMemberInfo(Target.GetType(), MemberName), Target);
		}
	}
}
