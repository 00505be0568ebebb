/*
 * Contains the boolean and comparison nodes. Each reads its inputs in Refresh and writes one bool
 * to Output. The And and Or variants use C#'s short-circuit operators, so later inputs go unread
 * once the result is settled. Only LogicalAndMultiple checks IsSet and skips unconnected inputs.
 * The two comparison nodes rely on IComparable and give false when the first value is null or not
 * comparable.
 */
using System;
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/And", int.MaxValue)]
	public class LogicalAnd : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalAnd()
		{
		}

		public override void Refresh()
		{
			// When First is false, && skips Second entirely and the output is false.
			Output.Value = First.GetValue<bool>() && Second.GetValue<bool>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/And Multiple", int.MaxValue)]
	public class LogicalAndMultiple : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Second = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Third = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Fourth = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Fifth = new BindReference();
		
		[NodeOutput] public Bindable<bool> Output = new Bindable<bool>();

		public LogicalAndMultiple()
		{
		}
		
		public override void Refresh()
		{
			// Starting from true makes unset inputs neutral. With every input unset the output is
			// true. With only Second set to false, the output is false.
			bool val = true;
			if (First.IsSet)
			{
				// Once val is false, && stops calling GetValue on the later set inputs, and val
				// stays false to the end.
				val = val && First.GetValue<bool>();
			}
			if (Second.IsSet)
			{
				val = val && Second.GetValue<bool>();
			}
			if (Third.IsSet)
			{
				val = val && Third.GetValue<bool>();
			}
			if (Fourth.IsSet)
			{
				val = val && Fourth.GetValue<bool>();
			}
			if (Fifth.IsSet)
			{
				val = val && Fifth.GetValue<bool>();
			}

			Output.Value = val;
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/AnyOf", int.MaxValue)]
	public class LogicalAnyOf : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Second = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Third = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Fourth = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalAnyOf()
		{
		}
		
		public override void Refresh()
		{
			// Unlike the AndMultiple node, IsSet is not checked here, so every input is read until
			// one is true. The || chain stops at the first true, leaving the remaining inputs
			// unread.
			Output.Value = First.GetValue<bool>() || Second.GetValue<bool>() || Third.GetValue<bool>() || Fourth.GetValue<bool>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/Greater Than", int.MaxValue)]
	public class LogicalGreaterThan : BinderNode
	{
		[NodeInput] public BindReference First = new BindReference();
		[NodeInput] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalGreaterThan()
		{
		}

		public override void Refresh()
		{
			// The first value must implement IComparable, or the output is false. Built-in
			// comparables such as int throw ArgumentException from CompareTo(object) when the
			// second value is a different type.
			var comparable = First.GetValue<object>() as IComparable;
			Output.Value = comparable == null? false : comparable.CompareTo (Second.GetValue<object>()) > 0;
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/Less Than", int.MaxValue)]
	public class LogicalLessThaan : BinderNode
	{
		[NodeInput] public BindReference First = new BindReference();
		[NodeInput] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalLessThaan()
		{
		}
		
		public override void Refresh()
		{
			var comparable = First.GetValue<object>() as IComparable;
			// The rules match the greater-than node, except that a negative CompareTo result means
			// true. For example, 3 against 5 gives true, while 5 against 5 gives false.
			Output.Value = comparable == null? false : comparable.CompareTo (Second.GetValue<object>()) < 0;
		}
	}

	
	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/Not", int.MaxValue)]
	public class LogicalNot : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference Input = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalNot()
		{
		}

		public override void Refresh()
		{
			// The output is the negation of whatever bool GetValue returns for Input.
			Output.Value = !Input.GetValue<bool>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Logic/Or", int.MaxValue)]
	public class LogicalOr : BinderNode
	{
		[NodeInput, RestrictType(typeof(bool))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(bool))] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<bool> Output = new Bindable<bool>();
		
		public LogicalOr()
		{
		}
		
		public override void Refresh()
		{
			Output.Value = First.GetValue<bool>() || Second.GetValue<bool>();
		}
	}
}
