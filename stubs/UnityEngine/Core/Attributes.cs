// Stand-in for Unity 4.x's attributes SerializeField, HideInInspector, RequireComponent, ExecuteInEditMode,
// NotRenamed, NotConverted and Multiline (UnityEngine).
using System;

namespace UnityEngine
{
	/// <summary>A private field that is serialised (kept in assets and copied by Instantiate).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>AddComponent adds the named component first when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Flash export: keep the name.</summary>
	public sealed class NotRenamedAttribute : Attribute
	{
	}

	/// <summary>Flash export: do not convert.</summary>
	public sealed class NotConvertedAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute
	{
		public readonly int lines;

		public MultilineAttribute(int lines)
		{
			this.lines = lines;
		}
	}
}
