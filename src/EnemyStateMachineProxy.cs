/*
 * A proxy that holds no values: copying and pasting hand the component back unchanged, and
 * equality only checks for this exact proxy type.
 */
using UnityEngine;

public class EnemyStateMachineProxy : ComponentProxy {
	public override Component CopyComponentValuesIntoProxy(Component c) {
		return c;
	}
	
	public override Component PasteProxyValuesIntoComponent(Component c) {
		return c;
	}

	public override bool Equals(object obj) {
		return obj != null && obj.GetType() == typeof(EnemyStateMachineProxy);
	}
}
