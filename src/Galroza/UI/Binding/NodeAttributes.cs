using System;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// Marks a BindReference that a BinderNode listens to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class NodeInputAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a Bindable that a BinderNode writes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class NodeOutputAttribute : Attribute
	{
	}

	/// <summary>
	/// The type of value an input is meant to be wired to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RestrictTypeAttribute : Attribute
	{
		public readonly Type Type;

		public RestrictTypeAttribute(Type type)
		{
			Type = type;
		}
	}

	/// <summary>
	/// Where a node is listed in the menu of nodes, and its order there.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AddNodeMenuAttribute : Attribute
	{
		public readonly string MenuPath;
		public readonly int Order;

		public AddNodeMenuAttribute(string menuPath, int order)
		{
			MenuPath = menuPath;
			Order = order;
		}
	}
}
