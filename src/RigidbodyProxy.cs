/*
 * Holds a plain snapshot of a Rigidbody's mass, drag, angular drag, gravity and kinematic flag,
 * which can be copied out of or pasted back into a component.
 */
using UnityEngine;


public class RigidbodyProxy : ComponentProxy
{
	public float mass;
	public float drag;
	public float angularDrag;
	public bool gravity;
	public bool isKinematic;

	public RigidbodyProxy(float mass, float drag, float angularDrag, bool gravity, bool isKinematic)
	{
		this.mass = mass;
		this.drag = drag;
		this.angularDrag = angularDrag;
		this.gravity = gravity;
		this.isKinematic = isKinematic;
	}

	public RigidbodyProxy(Rigidbody rigidbody): this(rigidbody.mass,
	                                                 rigidbody.drag,
	                                                 rigidbody.angularDrag,
	                                                 rigidbody.useGravity,
	                                                 rigidbody.isKinematic){}
	
	/// <summary>
	/// Defaults match a freshly added Rigidbody: mass 1, no drag, angular drag 0.05, gravity on,
	/// not kinematic.
	/// </summary>
	public RigidbodyProxy(): this(1f, 0, 0.05f, true, false) {}

	public override Component CopyComponentValuesIntoProxy(Component c)
	{
		// The cast throws InvalidCastException for any component that is not a Rigidbody; the same
		// component is returned unchanged.
		Rigidbody rigidbody = (Rigidbody)c;

		this.mass = rigidbody.mass;
		this.drag = rigidbody.drag;
		this.angularDrag = rigidbody.angularDrag;
		this.gravity = rigidbody.useGravity;
		this.isKinematic = rigidbody.isKinematic;

		return rigidbody;
	}

	public override Component PasteProxyValuesIntoComponent(Component c)
	{
		Rigidbody rigidbody = (Rigidbody)c;

		rigidbody.mass = this.mass;
		rigidbody.drag = this.drag;
		rigidbody.angularDrag = this.angularDrag;
		rigidbody.useGravity = this.gravity;
		rigidbody.isKinematic = this.isKinematic;

		return rigidbody;
	}

	public override string ToString()
	{
		return string.Format ("[RigidbodyProxy] Mass: {0}, Drag: {1}, angularDrag: {2}, gravity: {3}, isKinematic: {4}",mass,drag,angularDrag,gravity,isKinematic);
	}

	public bool Equals(RigidbodyProxy rbp){
		if (rbp == null) {
			return false;
		}
		// Floats are compared exactly, so values that differ only by rounding count as unequal.
		return mass == rbp.mass && drag == rbp.drag && angularDrag == rbp.angularDrag && gravity == rbp.gravity && isKinematic == rbp.isKinematic;
	}

	public override bool Equals(object obj)
	{
		// A non-proxy object, like null, reaches the typed overload as null and returns false.
		return Equals(obj as RigidbodyProxy);
	}


	public override int GetHashCode ()
	{
		// Only mass, drag and angularDrag are hashed, so proxies that differ only in the two flags
		// share a hash, which still agrees with Equals.
		return mass.GetHashCode () ^ drag.GetHashCode () ^ angularDrag.GetHashCode ();
	}
}
