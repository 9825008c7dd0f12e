using UnityEngine;

/// <summary>
/// A minimum and a maximum; Get() picks a random value between them.
/// </summary>
[System.Serializable]
public struct FloatRange {
	public float min;
	public float max;

	public FloatRange(float min, float max) {
		this.min = min;
		this.max = max;
	}

	public float Get() {
		return Random.Range(min, max);
	}
}
