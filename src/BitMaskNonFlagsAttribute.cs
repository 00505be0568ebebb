using UnityEngine;

/// Generic Property Attribute used for enum bitfields
public class BitMaskNonFlagsAttribute : PropertyAttribute
{
	/// <summary>
	/// Set from the attribute argument, for example [BitMaskNonFlags(typeof(SomeEnum))].
	/// </summary>
	public System.Type m_propType;

	public BitMaskNonFlagsAttribute(System.Type aType)
	{
		m_propType = aType;
	}
}
