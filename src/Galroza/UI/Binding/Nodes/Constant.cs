/*
 * Holds one serialized value of type T and mirrors it to Output. Refresh copies it, and setting
 * Value refreshes at once.
 */
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	public abstract class Constant<T> : BinderNode
	{
		[SerializeField] private T value;

		[NodeOutput] public Bindable<T> Output = new Bindable<T>();
		
		protected Constant()
		{
		}

		public T Value
		{
			get { return value; }
			set
			{
				this.value = value;
				// Refreshing inside the setter pushes the new value to Output immediately, rather
				// than waiting for some later Refresh.
				Refresh();
			}
		}
		
		public override void Refresh()
		{
			Output.Value = value;
		}
	}
	
	[AddComponentMenu ("")]
	[AddNodeMenu("Constants/Colour", int.MaxValue)]
	public class ConstantColour : Constant<Color>
	{
		public ConstantColour()
		{
		}
	}
}
