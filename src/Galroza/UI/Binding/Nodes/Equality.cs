/*
 * Outputs true when its two inputs are equal under the first value's own Equals, and false
 * otherwise.
 */
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Equals", int.MaxValue)]
	public class Equality : BinderNode
	{
		[NodeInput] public BindReference First = new BindReference();
		[NodeInput] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public Equality ()
		{
		}

		public override void Refresh()
		{
			var first = First.GetValue<object>();
			// A null first value gives false, even if the second is also null. Equals is
			// type-sensitive, so a boxed int 3 against a boxed long 3 gives false.
			Output.Value = first == null? false : first.Equals (Second.GetValue<object>());
		}
	}
}
