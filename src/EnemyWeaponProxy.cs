/*
 * Saves and restores an EnemyWeapon's private properties value by field name. On copy it overrides
 * inaccuracy to -0.9..0.9 and gives objects whose name contains BlockNPC-Sniper fixed stats: 10
 * damage, fireRate 3, no burst or random shots, range 160.
 */
using UnityEngine;

public class EnemyWeaponProxy : ComponentProxy {
	public BaseEnemyWeapon.Properties properties;
	
	public override Component CopyComponentValuesIntoProxy(Component c) {
		EnemyWeapon ew = (EnemyWeapon)c;

		properties = (BaseEnemyWeapon.Properties)GetFieldValue(ew, "properties");
		properties.inaccuracy = new FloatRange(-0.9f, 0.9f);
		if(ew.gameObject.name.Contains("BlockNPC-Sniper")) {
			properties.damage = 10.0f;
			properties.fireRate = 3.0f;
			properties.burstShots = 0;
			properties.randomShots = 0;
			properties.range = 160.0f;
		} 
		return ew;
	}

	public override Component PasteProxyValuesIntoComponent(Component c) {
		EnemyWeapon ew = (EnemyWeapon)c;
		
		SetFieldValue(ew, "properties", properties);

		return ew;
	}

	public bool Equals(EnemyWeaponProxy other) {
		if(other == null)
			return false;

		// Two proxies are equal when their properties values are equal.
		return
			properties.Equals(other.properties);
	}
	
	public override bool Equals(object obj) {
		// Other types, and null, are not equal.
		return Equals(obj as EnemyWeaponProxy);
	}
}
