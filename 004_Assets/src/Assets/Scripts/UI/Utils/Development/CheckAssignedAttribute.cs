/*
 * Marks fields that must be assigned, with NullAllowed to opt a field out. CheckAssignedMembers
 * reflects over an object's public and non-public instance fields and selects those that carry the
 * attribute with NullAllowed left false.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using AcierProtocol;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.UI.Utils.Development
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class CheckAssignedAttribute : Attribute
	{
		public bool NullAllowed
		{
			get;
			set;
		}

		public CheckAssignedAttribute()
		{
			NullAllowed = false;
		}

		/// <summary>
		/// Calls to this method are compiled in only when UNITY_DEBUG or UNITY_RELEASE is defined;
		/// in other builds the call sites are removed entirely.
		/// </summary>
		[Conditional("UNITY_DEBUG")]
		[Conditional("UNITY_RELEASE")]
		public static void CheckAssignedMembers(object _type)
		{
			FieldInfo[] fields = _type.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			// The inherit flag is true, so inherited attributes count, and any attached instance
			// with NullAllowed false selects the field.
			foreach (FieldInfo _t in AcierProtocolExtensions.Where(fields, (FieldInfo _p) => _p.GetCustomAttributes(typeof(CheckAssignedAttribute), true).Any((object _a) => !((CheckAssignedAttribute)_a).NullAllowed)))
			{
			}
		}
	}
}
