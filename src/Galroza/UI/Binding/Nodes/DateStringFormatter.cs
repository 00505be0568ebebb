using UnityEngine;
using System.Collections.Generic;
using System;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Custom/Date String Formatter", int.MaxValue)]
	/// <summary>
	/// Outputs Format String with dates filled in 
	/// INPUTS(all optional)
	/// String - a format string :
	/// datetetime1 - will be placed at {0}
	/// datetetime2 - will be placed at {1}
	/// datetetime3 - will be placed at {2}
	/// </summary>
	public class DateStringFormatter : BinderNode
	{
		[NodeInput] public BindReference String = new BindReference();
		[NodeInput] public BindReference dateTime1 = new BindReference();
		[NodeInput] public BindReference dateTime2 = new BindReference();
		[NodeInput] public BindReference dateTime3 = new BindReference();

		[NodeOutput] public readonly Bindable<string> Output = new Bindable<string>();
		
		public DateStringFormatter ()
		{
		}
		
		public override void Refresh()
		{
			List<object> parameters = new List<object>();
			parameters.Add (dateTime1.GetValue<DateTime>());
			parameters.Add (dateTime2.GetValue<DateTime>());
			parameters.Add (dateTime3.GetValue<DateTime>());

			var formatString = String.GetValue<string>();
			// An empty or missing format string gives an empty output rather than an exception.
			if (string.IsNullOrEmpty(formatString))
			{
				Output.Value = string.Empty;
			}
			else
			{
				// A placeholder above {2}, or a malformed format string, throws FormatException.
				Output.Value = string.Format (formatString, parameters.ToArray());
			}
		}
		
	}
}
