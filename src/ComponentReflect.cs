using UnityEngine;
using System;
using System.Reflection;

/// <summary> Reflect on the fields present within a given component and produce a debug log.  Gets called in Start.  Useful for debugging. </summary>
public class ComponentReflect : MonoBehaviour
{
	/// <summary> The component to reflect on in order to produce a debug log. </summary>
	[SerializeField]
	Component m_component;

	/// <summary> Called by Unity when the object spawns, it reflects on the target component and prouces a debug log. </summary>
	void Start()
	{
		if(m_component != null)
		{
			Type t = m_component.GetType();
			// Public and non-public instance fields of the runtime type. Static fields and private
			// fields declared on base classes are not listed.
			FieldInfo[] fields = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

            DebugOutput.Log("-------------------------------------");
            // The header names this object, which may differ from the object holding m_component.
            DebugOutput.Log("Field info for: " + transform.name);

			foreach (var f in fields)
			{
                DebugOutput.Log(f.Name + " - " + f.FieldType.Name);
            }

            DebugOutput.Log("-------------------------------------");
        }
    }

}
