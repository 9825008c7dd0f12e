using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine world.
public abstract class EngineTest
{
	protected EngineTest()
	{
		EngineHost.Reset();
	}
}

// Sets and reads the [SerializeField] fields that a scene would hold, private ones and those of base classes too.
public static class Fields
{
	static FieldInfo Find(Type type, string field)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (info != null) return info;
		}
		throw new ArgumentException(type.Name + " has no field " + field);
	}

	public static void Set(object target, string field, object value)
	{
		Find(target.GetType(), field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Find(target.GetType(), field).GetValue(target);
	}
}
