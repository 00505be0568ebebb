/*
 * Fills a format string input with four string arguments through string.Format and writes the text
 * to Output. Null arguments and a null format string become empty strings first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Custom/String Formatter", int.MaxValue)]
	public class StringFormatter : BinderNode
	{
		[NodeInput] public BindReference String = new BindReference();
		[NodeInput] public BindReference Arg1 = new BindReference();
		[NodeInput] public BindReference Arg2 = new BindReference();
		[NodeInput] public BindReference Arg3 = new BindReference();
		[NodeInput] public BindReference Arg4 = new BindReference();
		
		[NodeOutput] public readonly Bindable<string> Output = new Bindable<string>();
		
		public StringFormatter ()
		{
		}

		public override void Refresh()
		{
			List<object> parameters = new List<object>();
			// Every argument is read as a string and null becomes an empty string, so an unset
			// argument shows as nothing. For example, "{0} of {1}" with "3" and "5" gives "3 of
			// 5".
			parameters.Add (Arg1.GetValue<string>() ?? string.Empty);
			parameters.Add (Arg2.GetValue<string>() ?? string.Empty);
			parameters.Add (Arg3.GetValue<string>() ?? string.Empty);
			parameters.Add (Arg4.GetValue<string>() ?? string.Empty);
			
			// A null format string gives an empty result. Arguments the format never references
			// are ignored, but a placeholder such as {4}, or malformed braces, makes string.Format
			// throw FormatException.
			Output.Value = string.Format (String.GetValue<string>() ?? string.Empty, parameters.ToArray());
		}
		
	}
}
