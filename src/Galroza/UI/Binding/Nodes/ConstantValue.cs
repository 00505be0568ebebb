/*
 * Exposes four serialized constants, an int, a float, a bool and a string, plus a null output,
 * each as its own Bindable. Each setter stores its field and then calls Refresh, which rewrites
 * every output together.
 */
using UnityEngine;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Constants/Constant Value", int.MaxValue)]
	public class ConstantValue : BinderNode
	{
		#region serialization fields
		[SerializeField] private int intValue;
		[SerializeField] private float floatValue;
		[SerializeField] private bool boolValue;
		[SerializeField] private string stringValue;
		#endregion
		
		#region outputs
		[NodeOutput] public readonly Bindable<int> IntOutput = new Bindable<int>();
		[NodeOutput] public readonly Bindable<float> FloatOutput = new Bindable<float>();
		[NodeOutput] public readonly Bindable<bool> BoolOutput = new Bindable<bool>();
		[NodeOutput] public readonly Bindable<string> StringOutput = new Bindable<string>();
	
		/// <summary>
		/// This output carries no field of its own. Refresh sets it to null every time, giving a
		/// fixed null source.
		/// </summary>
		[NodeOutput] public readonly Bindable<object> nullOutput = new Bindable<object>();
		#endregion
		
		public ConstantValue ()
		{
		}

		public int IntValue
		{
			get 
			{
				return intValue;
			}
			set
			{
				intValue = value;
				// All five outputs are reassigned by this Refresh, not just IntOutput. The other
				// four receive their unchanged stored values again.
				Refresh();
			}
		}

		public float FloatValue
		{
			get { return floatValue; }
			set
			{
				floatValue = value;
				Refresh();
			}
		}

		public bool BoolValue
		{
			get { return boolValue; }
			set
			{
				boolValue = value;
				Refresh();
			}
		}

		public string StringValue
		{
			get { return stringValue; }
			set
			{
				stringValue = value;
				Refresh();
			}
		}

		/// <summary>
		/// The outputs are written in a fixed order: int, float, bool, string and then null. Each
		/// is copied straight from its serialized field, with no conversion.
		/// </summary>
		public override void Refresh()
		{
			IntOutput.Value = intValue;
			FloatOutput.Value = floatValue;
			BoolOutput.Value = boolValue;
			StringOutput.Value = stringValue;

			// Assigning null again on every Refresh keeps this output null whatever else changed.
			nullOutput.Value = null;
		}
	}
}
