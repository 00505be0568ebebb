using UnityEngine;
using System;
using Galroza.Utils;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Conversions/TimeStamp to DateTime", int.MaxValue)]
	public class TimeStampToDateTime : BinderNode
	{
		[NodeInput] public BindReference Ulong = new BindReference();
		
		[NodeOutput] public readonly Bindable<DateTime> Output = new Bindable<DateTime>();
		
		public TimeStampToDateTime ()
		{
		}
		
		public override void Refresh()
		{
			// Reads the input as a ulong and converts it with FromUnixTime from Galroza.Utils.
			var time = Ulong.GetValue<ulong>().FromUnixTime();
			Output.Value = time;
		}
		
	}
}
