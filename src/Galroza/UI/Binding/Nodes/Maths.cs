/*
 * Contains arithmetic nodes. Each reads its numeric inputs in Refresh and writes one result to
 * Output. Add, Subtract and Multiply take and return int. Multiply (Float) works in float
 * throughout, Divide takes ints but returns a float, and FloorToInt turns a float into an int.
 */
using System;
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Math/Add", int.MaxValue)]
	public class MathAdd : BinderNode
	{
		[NodeInput, RestrictType(typeof(int))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(int))] public BindReference Second = new BindReference();

		[NodeOutput] public readonly Bindable<int> Output = new Bindable<int>();
		
		public MathAdd()
		{
		}

		public override void Refresh()
		{
			// This is integer addition, so the result stays an int. For example, 7 and -2 give 5.
			Output.Value = First.GetValue<int>() + Second.GetValue<int>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Math/Divide", int.MaxValue)]
	public class MathDivide : BinderNode
	{
		[NodeInput, RestrictType(typeof(int))] public BindReference Numerator = new BindReference();
		[NodeInput, RestrictType(typeof(int))] public BindReference Denominator = new BindReference();
		
		[NodeOutput] public readonly Bindable<float> Output = new Bindable<float>();
		
		public MathDivide()
		{
		}
		
		public override void Refresh()
		{
			// Both operands are cast to float before dividing, so 7 over 2 gives 3.5 rather than
			// 3. A zero denominator yields infinity, or NaN for 0/0, rather than an exception.
			Output.Value = (float)Numerator.GetValue<int>() / (float)Denominator.GetValue<int>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Math/FloorToInt", int.MaxValue)]
	public class MathFloor : BinderNode
	{
		[NodeInput, RestrictType(typeof(float))] public BindReference First = new BindReference();
		
		[NodeOutput] public readonly Bindable<int> Output = new Bindable<int>();
		
		public MathFloor()
		{
		}
		
		public override void Refresh()
		{
			// Mathf.FloorToInt rounds toward negative infinity. For example, 2.7 gives 2 and -1.5
			// gives -2.
			Output.Value = Mathf.FloorToInt(First.GetValue<float>());
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Math/Multiply", int.MaxValue)]
	public class MathMultiply : BinderNode
	{
		[NodeInput, RestrictType(typeof(int))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(int))] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<int> Output = new Bindable<int>();
		
		public MathMultiply()
		{
		}
		
		public override void Refresh()
		{
			// This is an integer product. For example, 6 and 7 give 42, and any fraction is
			// impossible because both inputs are read as int.
			Output.Value = First.GetValue<int>() * Second.GetValue<int>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Math/Multiply (Float)", int.MaxValue)]
	public class MathMultiplyFloat : BinderNode
	{
		[NodeInput, RestrictType(typeof(float))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(float))] public BindReference Second = new BindReference();

		[NodeOutput] public readonly Bindable<float> Output = new Bindable<float>();
		
		public MathMultiplyFloat()
		{
		}
		
		public override void Refresh()
		{
			// This is the float counterpart of Multiply. For example, 1.5 and 2 give 3.0.
			Output.Value = First.GetValue<float>() * Second.GetValue<float>();
		}
	}

	[AddComponentMenu ("")]
	[AddNodeMenu("Math/Subtract", int.MaxValue)]
	public class MathSubtract : BinderNode
	{
		[NodeInput, RestrictType(typeof(int))] public BindReference First = new BindReference();
		[NodeInput, RestrictType(typeof(int))] public BindReference Second = new BindReference();
		
		[NodeOutput] public readonly Bindable<int> Output = new Bindable<int>();
		
		public MathSubtract()
		{
		}
		
		public override void Refresh()
		{
			Output.Value = First.GetValue<int>() - Second.GetValue<int>();
		}
	}
}
