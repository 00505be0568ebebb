using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// A Bindable seen without its value type, as binder nodes and the binder listen to it.
	/// </summary>
	public interface IBindable
	{
		object BoxedValue { get; }

		event Action ValueChanged;
	}

	/// <summary>
	/// A value that tells its listeners when it changes. Setting the value it already holds tells
	/// no one. It reads as its value wherever a T is expected.
	/// </summary>
	[Serializable]
	public class Bindable<T> : IBindable
	{
		[SerializeField] private T value;

		[field: NonSerialized]
		public event Action ValueChanged;

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value))
				{
					return;
				}
				this.value = value;
				if (ValueChanged != null)
				{
					ValueChanged();
				}
			}
		}

		public object BoxedValue
		{
			get { return value; }
		}

		public static implicit operator T(Bindable<T> bindable)
		{
			return bindable.Value;
		}
	}
}
