/*
 * Chooses between two inputs on a bool input and writes the chosen one to a typed Output.
 * Subclasses only fix T, so ConditionalColour and ConditionalString share this Refresh.
 */
using System;
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	public abstract class Conditional<T> : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference Input = new BindReference();
		[NodeInput, RestrictType(typeof(object))] public BindReference IfTrue = new BindReference();
		[NodeInput, RestrictType(typeof(object))] public BindReference IfFalse = new BindReference();
		
		[NodeOutput] public Bindable<T> Output = new Bindable<T>();
		
		protected Conditional()
		{
		}

		public override void Refresh()
		{
			// The ternary reads only the chosen branch. With Input false, IfTrue is never fetched.
			// IfTrue and IfFalse are restricted only to object, so the value read must still fit
			// T.
			Output.Value = Input.GetValue<bool>()? IfTrue.GetValue<T>(): IfFalse.GetValue<T>();
		}
	}
	
	[AddComponentMenu ("")]
	[AddNodeMenu("Conditional/Colour", int.MaxValue)]
	public class ConditionalColour : Conditional<Color>
	{
		public ConditionalColour()
		{
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Conditional/String", int.MaxValue)]
	public class ConditionalString : Conditional<string>
	{
		public ConditionalString()
		{
		}
	}
}
