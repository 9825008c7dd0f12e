using System.Reflection;
using UnityEngine;

/// <summary>
/// Copies a component's values into the proxy and pastes them into another component.
/// </summary>
public abstract class ComponentProxy {
	public abstract Component CopyComponentValuesIntoProxy(Component c);
	public abstract Component PasteProxyValuesIntoComponent(Component c);

	protected object GetFieldValue(object obj, string fieldName) {
		return FindField(obj, fieldName).GetValue(obj);
	}

	protected void SetFieldValue(object obj, string fieldName, object value) {
		FindField(obj, fieldName).SetValue(obj, value);
	}

	// Private fields of a base class are only found on that class, so the search walks up.
	private static FieldInfo FindField(object obj, string fieldName) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for(System.Type t = obj.GetType(); t != null; t = t.BaseType) {
			FieldInfo field = t.GetField(fieldName, flags);
			if(field != null)
				return field;
		}
		return null;
	}
}
