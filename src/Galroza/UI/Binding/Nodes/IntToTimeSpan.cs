/*
 * Turns an integer input into a TimeSpan that uses the integer as a number of seconds.
 */
using UnityEngine;
using System;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Conversions/Int to TimeSpan", int.MaxValue)]
	public class IntToTimeSpan : BinderNode
	{
		[NodeInput] public BindReference Input = new BindReference();
		
		[NodeOutput] public readonly Bindable<TimeSpan> Output = new Bindable<TimeSpan>();
		
		public IntToTimeSpan ()
		{
		}
		
		public override void Refresh()
		{
			// The integer counts as seconds alone. For example, 90 becomes 1 minute 30 seconds,
			// and a negative input gives a negative span.
			Output.Value = new TimeSpan(0, 0, Input.GetValue<int>());
		}
		
	}
}
