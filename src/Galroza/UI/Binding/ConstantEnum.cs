/*
 * Builds an enum value from two serialized fields, an integer and an assembly-qualified type name,
 * and pushes it to Output. Awake resolves the type once, and each Refresh converts the integer
 * through that type.
 */
using System;
using UnityEngine;

namespace Galroza.UI.Binding
{
	[AddNodeMenu("Constants/Constant Enum", int.MaxValue)]
	public class ConstantEnum : BinderNode
	{
		#region serialization fields
		[SerializeField] private int enumValue;
		[SerializeField] private string assemblyQualifiedTypeName;
		#endregion

		private Type enumType;
		
		#region outputs
		[NodeOutput] public readonly Bindable<Enum> Output = new Bindable<Enum>();
		#endregion
		
		public ConstantEnum ()
		{
		}

		public override void Refresh()
		{
			// If the name was empty or could not be resolved, Output is null. This also holds if
			// Refresh runs before Awake has set enumType.
			if (enumType == null)
			{
				Output.Value = null;
			}
			else
			{
				// Enum.ToObject accepts any integer, even one that matches no named member. With
				// enumValue 2, the result is whichever member has the underlying value 2, or a
				// bare 2 cast to the enum.
				Output.Value = (Enum)Enum.ToObject(enumType, enumValue);
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// This Type.GetType overload returns null rather than throwing when the name cannot be
			// resolved.
			enumType = string.IsNullOrEmpty(assemblyQualifiedTypeName)? null : Type.GetType (assemblyQualifiedTypeName);
		}
	}
}
