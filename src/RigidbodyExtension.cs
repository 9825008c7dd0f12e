/*
 * Copies the five physics settings from a RigidbodyProxy onto a Rigidbody, and compares two
 * Rigidbodies on those same five settings using exact equality.
 */
using UnityEngine;


public static class RigidbodyExtension
{
	public static void Set(this UnityEngine.Rigidbody rigidbody, RigidbodyProxy proxy)
	{
		rigidbody.mass = proxy.mass;
		rigidbody.drag = proxy.drag;
		rigidbody.angularDrag = proxy.angularDrag;
		rigidbody.useGravity = proxy.gravity;
		rigidbody.isKinematic = proxy.isKinematic;
	}

	public static bool Matches(this UnityEngine.Rigidbody subject, UnityEngine.Rigidbody target)
	{
		// Unity's overloaded == also treats a destroyed Rigidbody as null here.
		if (target == null) {
			return false;
		}

		return	subject.mass == target.mass &&
				subject.drag == target.drag &&
				subject.angularDrag == target.angularDrag &&
				subject.useGravity == target.useGravity &&
				subject.isKinematic == target.isKinematic;

	}
}
