using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// A component that works its [NodeOutput] Bindables out of what its [NodeInput] references
	/// point at. It refreshes once when enabled, and again whenever one of the Bindables those
	/// inputs point at changes.
	/// </summary>
	public abstract class BinderNode : MonoBehaviour
	{
		private readonly List<BindReference> inputs = new List<BindReference>();
		private readonly List<IBindable> listened = new List<IBindable>();

		public abstract void Refresh();

		protected virtual void Awake()
		{
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				BindReference input = field.GetValue(this) as BindReference;
				if (input != null && BindingUtils.GetAttribute<NodeInputAttribute>(field) != null)
				{
					inputs.Add(input);
				}
			}
		}

		protected virtual void OnEnable()
		{
			foreach (BindReference input in inputs)
			{
				IBindable bindable = input.GetBindable();
				if (bindable != null)
				{
					bindable.ValueChanged += Refresh;
					listened.Add(bindable);
				}
			}
			Refresh();
		}

		protected virtual void OnDisable()
		{
			foreach (IBindable bindable in listened)
			{
				bindable.ValueChanged -= Refresh;
			}
			listened.Clear();
		}
	}
}
