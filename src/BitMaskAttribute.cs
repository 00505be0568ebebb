using UnityEngine;

/// Generic Property Attribute used for enum bitfields
public class BitMaskAttribute : PropertyAttribute
{
	/// <summary>
	/// Set from the attribute argument, for example [BitMask(typeof(SomeEnum))].
	/// </summary>
	public System.Type m_propType;

	public BitMaskAttribute(System.Type aType)
	{
		m_propType = aType;
	}
}
