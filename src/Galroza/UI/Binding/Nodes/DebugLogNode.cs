/*
 * Logs a warning naming its GameObject each time it refreshes. It gives a visible trace of binding
 * changes on that object.
 */
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("DebugLog", int.MaxValue)]
	public class DebugLogNode : BinderNode
	{
		[NodeInput] public BindReference First = new BindReference();
		
		public DebugLogNode ()
		{
		}
		
		public override void Refresh()
		{
			// The First input is never read here, so the same message is logged whatever value it
			// holds.
			DebugOutput.LogWarning(gameObject.name + " - this object has seen a binding change");
		}
		
	}
}
