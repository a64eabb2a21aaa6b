// Part of the Unity engine stand-in: AndroidJavaObject/AndroidJavaClass, which reach the Java side's stand-ins (stubs/Plugins/Native, C# classes named as the Java ones); an unknown class or method answers nothing.
using System;
using System.Reflection;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		private readonly Type m_class;
		private readonly object m_object;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_class = JavaClass(className);
			if (m_class != null && !m_class.IsAbstract)
				m_object = Activator.CreateInstance(m_class, Unwrap(args));
		}

		private AndroidJavaObject(Type javaClass, object javaObject)
		{
			m_class = javaClass;
			m_object = javaObject;
		}

		internal static Type JavaClass(string className)
		{
			return Type.GetType(className + ", Plugins");
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Wrap<ReturnType>(Invoke(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Wrap<ReturnType>(Invoke(methodName, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			FieldInfo field = m_class == null ? null : m_class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			return Wrap<FieldType>(field == null ? null : field.GetValue(null));
		}

		/// <summary>
		/// Releases nothing here; Unity's frees the Java-side reference.
		/// </summary>
		public void Dispose()
		{
		}

		private object Invoke(string methodName, object[] args)
		{
			MethodInfo method = m_class == null ? null : m_class.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
			if (method == null)
				return null;
			return method.Invoke(method.IsStatic ? null : m_object, Unwrap(args));
		}

		private static object[] Unwrap(object[] args)
		{
			object[] plain = (object[])args.Clone();
			for (int i = 0; i < plain.Length; i++)
			{
				AndroidJavaObject javaObject = plain[i] as AndroidJavaObject;
				if (javaObject != null)
					plain[i] = javaObject.m_object;
			}
			return plain;
		}

		private static T Wrap<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// Unlike Unity's AndroidJavaClass, which only looks the class up, this also creates an
		/// instance whenever the class is not abstract.
		/// </summary>
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
