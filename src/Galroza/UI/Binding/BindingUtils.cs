using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galroza.UI.Binding
{
	/// <summary>
	/// Reflection helpers that treat fields, properties and methods alike as bindable slots, so a
	/// field, a getter or setter property, or a zero or one argument method can all be read or
	/// written the same way.
	/// </summary>
	public static class BindingUtils
	{
		/// <summary>
		/// Gets the type of the member, if it can be read from.
		/// </summary>
		/// <returns>The get type.</returns>
		/// <param name="member">Member.</param>
		public static Type UnderlyingGetType(MemberInfo member)
		{
			var fieldInfo = member as FieldInfo;
			if (fieldInfo != null) 
			{
				return fieldInfo.FieldType;
			}

			var propertyInfo = member as PropertyInfo;
			if (propertyInfo != null && propertyInfo.CanRead)
			{
				return propertyInfo.PropertyType;
			}

			var methodInfo = member as MethodInfo;
			// Only a parameterless method with a return value counts as a getter; a void method or
			// one taking arguments yields null here.
			if (methodInfo != null && methodInfo.GetParameters().Length == 0 && methodInfo.ReturnType != typeof(void))
			{
				return methodInfo.ReturnType;
			}


			return null;
		}

		/// <summary>
		/// Gets the type of the member, if it can be written to.
		/// </summary>
		/// <returns>The set type.</returns>
		/// <param name="member">Member.</param>
		public static Type UnderlyingSetType(MemberInfo member)
		{
			var fieldInfo = member as FieldInfo;
			// Readonly fields are not settable, although the getter side above accepts them.
			if (fieldInfo != null && !fieldInfo.IsInitOnly) 
			{
				return fieldInfo.FieldType;
			}
			
			var propertyInfo = member as PropertyInfo;
			if (propertyInfo != null && propertyInfo.CanWrite)
			{
				return propertyInfo.PropertyType;
			}
			
			var methodInfo = member as MethodInfo;
			// A setter method must take exactly one argument, return void and be fully
			// constructed; an open generic method cannot be invoked.
			if (methodInfo != null && !methodInfo.ContainsGenericParameters && methodInfo.GetParameters().Length == 1 && methodInfo.ReturnType == typeof(void))
			{
				return methodInfo.GetParameters()[0].ParameterType;
			}
			
			return null;
		}
		
		public static MemberInfo GetMemberInfo(Type type, string memberName, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
		{
			// Lookup order is field, then property, then the first method with the name; overloads
			// are not told apart, so the first one GetMethods returns wins.
			var field = type.GetField(memberName, flags);
			if (field != null)
			{
				return field;
			}
			
			var property = type.GetProperty(memberName, flags);
			if (property != null)
			{
				return property;
			}
			
			var methods = type.GetMethods(flags);
			foreach (var method in methods)
			{
				if (method.Name == memberName)
				{
					return method;
				}
			}
			
			return null;
		}

		public static List<MemberInfo> SettableMembers(Type type, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
		{
			var list = new List<MemberInfo>();
			var memberInfo = type.GetMembers(flags);
			foreach (var member in memberInfo)
			{
				// Each member is looked up again by name, so every overload maps to the same
				// single member; the Contains check then drops the duplicates.
				var actualMember = GetMemberInfo(type, member.Name, flags);
				if (!list.Contains(actualMember) && UnderlyingSetType(actualMember) != null)
				{
					list.Add(actualMember);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns a list of members that have underlying types that are Bindables.
		/// </summary>
		/// <returns>The bindable members.</returns>
		/// <param name="type">Type.</param>
		public static List<MemberInfo> GettableBindableMembers(Type type, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
		{
			var list = new List<MemberInfo>();
			var memberInfo = type.GetMembers(flags);
			foreach (var member in memberInfo)
			{
				var actualMember = GetMemberInfo(type, member.Name, flags);
				var gettableType = UnderlyingGetType(actualMember);
				// Only members whose readable type is a Bindable or an enum-keyed dictionary of
				// Bindables are listed.
				if (!list.Contains(actualMember) && gettableType != null && UnifiedBindableValueType(gettableType) != null)
				{
					list.Add(actualMember);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns a readable name for a property, field or method
		/// </summary>
		/// <returns>A string.</returns>
		/// <param name="member">Member.</param>
		public static string FormatMemberName(MemberInfo member)
		{
			if (member == null)
			{
				return string.Empty;
			}
			
			// Property setter methods such as "set_Value" show as "Value"; Replace removes every
			// "set_" in the name, not just the prefix.
			if (member.Name.StartsWith("set_"))
			{
				return member.Name.Replace("set_", string.Empty);
			}
			
			// Other methods get "()" appended so they read differently from fields and properties.
			if (member is MethodInfo)
			{
				return member.Name + "()";
			}

			return member.Name;
		}

		/// <summary>
		/// Sets the member value.
		/// </summary>
		/// <param name="member">Member.</param>
		/// <param name="target">Target.</param>
		/// <param name="value">Value.</param>
		public static void SetMemberValue(MemberInfo member, object target, object value)
		{
			var fieldInfo = member as FieldInfo;
			if (fieldInfo != null && !fieldInfo.IsInitOnly)
			{
				fieldInfo.SetValue(target, value);
				return;
			}

			var propertyInfo = member as PropertyInfo;
			if (propertyInfo != null && propertyInfo.CanWrite)
			{
				propertyInfo.SetValue(target, value, null);
				return;
			}

			var methodInfo = member as MethodInfo;
			if (methodInfo != null && !methodInfo.ContainsGenericParameters && methodInfo.GetParameters().Length == 1 && methodInfo.ReturnType == typeof(void))
			{
				// Members that match none of the cases are skipped silently rather than throwing.
				methodInfo.Invoke(target, new[] { value });
				return;
			}
		}

		/// <summary>
		/// Gets the member value.
		/// </summary>
		/// <returns>The member value.</returns>
		/// <param name="member">Member.</param>
		/// <param name="target">Target.</param>
		public static object GetMemberValue(MemberInfo member, object target)
		{
			var fieldInfo = member as FieldInfo;
			if (fieldInfo != null)
			{
				return fieldInfo.GetValue(target);
			}
			
			var propertyInfo = member as PropertyInfo;
			if (propertyInfo != null && propertyInfo.CanRead)
			{
				return propertyInfo.GetValue(target, null);
			}
			
			var methodInfo = member as MethodInfo;
			if (methodInfo != null && methodInfo.GetParameters().Length == 0 && methodInfo.ReturnType != typeof(void))
			{
				return methodInfo.Invoke(target, new object[0]);
			}

			// Returns null both for unreadable members and for members whose value really is null;
			// callers cannot tell the two apart.
			return null;
		}

		/// <summary>
		/// If the passed type is a Bindable dictionary, returns the Value type. Otherwise null.
		/// Also fills out the keyType parameter.
		/// </summary>
		/// <returns>The bindable dictionary value type.</returns>
		/// <param name="memberType">Member type.</param>
		/// <param name="keyType">Key type.</param>
		public static Type GetBindableDictionaryValueType(Type memberType, ref Type keyType)
		{
			// keyType is cleared first, so any path that returns null leaves it null.
			keyType = null;
			if (memberType == null)
			{
				return null;
			}

			var interfaces = new List<Type>(memberType.GetInterfaces());
			// The type itself is added because GetInterfaces does not include the type, so a
			// member declared as IDictionary<,> would otherwise be missed.
			interfaces.Add(memberType);

			var bindableDictInterface = interfaces.Find(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IDictionary<,>));
			if (bindableDictInterface == null)
			{
				return null;
			}

			var genericArgs = bindableDictInterface.GetGenericArguments();
			// Only dictionaries keyed by an enum and holding Bindable values qualify; other
			// dictionaries return null.
			if (!genericArgs[0].IsEnum)
			{
				return null;
			}

			if (!genericArgs[1].IsGenericType || genericArgs[1].GetGenericTypeDefinition() != typeof(Bindable<>))
			{
				return null;
			}

			keyType = genericArgs[0];
			return genericArgs[1].GetGenericArguments()[0];
		}

		/// <summary>
		/// If the passed type is a Bindable type, returns the Value type. Otherwise null.
		/// </summary>
		/// <returns>The bindable value type.</returns>
		/// <param name="memberType">Member type.</param>
		public static Type GetBindableValueType(Type memberType)
		{
			if (memberType == null)
			{
				return null;
			}

			if (!memberType.IsGenericType || memberType.GetGenericTypeDefinition() != typeof(Bindable<>))
			{
				return null;
			}

			return memberType.GetGenericArguments()[0];
		}

		/// <summary>
		/// Convenience method for getting the value type of a bindable or bindable dictionary
		/// </summary>
		/// <returns>The bindable value type.</returns>
		/// <param name="memberType">Member type.</param>
		public static Type UnifiedBindableValueType(Type memberType)
		{
			Type keyType = null;
			return UnifiedBindableValueType(memberType, ref keyType);
		}

		/// <summary>
		/// Convenience method for getting the value type of a bindable or bindable dictionary
		/// </summary>
		/// <returns>The bindable value type.</returns>
		/// <param name="memberType">Member type.</param>
		public static Type UnifiedBindableValueType(Type memberType, ref Type keyType)
		{
			// The dictionary form is tried first; for a plain Bindable<T> it returns null and the
			// single-value check is used instead.
			return GetBindableDictionaryValueType(memberType, ref keyType) ?? GetBindableValueType(memberType);
		}

		/// <summary>
		/// Gets an attribute of the passed type from a member.
		/// </summary>
		/// <returns>The attribute.</returns>
		/// <param name="member">Member.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetAttribute<T>(MemberInfo member) where T : Attribute
		{
			return GetAttribute<T>(member, true);
		}

		/// <summary>
		/// Gets an attribute of the passed type from a member.
		/// </summary>
		/// <returns>The attribute.</returns>
		/// <param name="member">Member.</param>
		/// <param name="inherit">If set to <c>true</c> inherit.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetAttribute<T>(MemberInfo member, bool inherit) where T : System.Attribute
		{
			foreach(var attribute in member.GetCustomAttributes (typeof(T), inherit))
			{
				// Returns the first matching attribute and ignores any others.
				return attribute as T;
			}
			return null;
		}
		
		/// <summary>
		/// Gets an attribute of the passed type from a type.
		/// </summary>
		/// <returns>The attribute.</returns>
		/// <param name="type">Type.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetAttribute<T>(Type type) where T : Attribute
		{
			return GetAttribute<T>(type, true);
		}
		
		/// <summary>
		/// Gets an attribute of the passed type from a type.
		/// </summary>
		/// <returns>The attribute.</returns>
		/// <param name="type">Type.</param>
		/// <param name="inherit">If set to <c>true</c> inherit.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T GetAttribute<T>(Type type, bool inherit) where T : System.Attribute
		{
			foreach(var attribute in type.GetCustomAttributes (typeof(T), inherit))
			{
				return attribute as T;
			}
			return null;
		}

		/// <summary>
		/// Takes the key-value pairs in the passed dictionary and sets the corresponding matching values in this object.
		/// </summary>
		public static void Populate<TKey, TValue> (this IDictionary<TKey, Bindable<TValue>> target, IDictionary<TKey, TValue> source)
		{
			foreach (var kvp in source)
			{
				// Every source key must already exist in target; a missing key throws
				// KeyNotFoundException, and target keys absent from source keep their values.
				target [kvp.Key].Value = kvp.Value;
			}
		}
		
		/// <summary>
		/// Takes the key-value pairs in the passed dictionary and sets the corresponding matching values in this object.
		/// </summary>
		public static void Populate<TKey, TValue1, TValue2> (this IDictionary<TKey, Bindable<TValue2>> target, IDictionary<TKey, TValue1> source, Func<TValue1, TValue2> valueConverter)
		{
			foreach (var kvp in source)
			{
				target [kvp.Key].Value = valueConverter.Invoke(kvp.Value);
			}
		}

		/// <summary>
		/// Takes the key-value pairs in the passed dictionary and sets the corresponding matching values in this object.
		/// </summary>
		public static void Populate<TKey1, TKey2, TValue> (this IDictionary<TKey2, Bindable<TValue>> target, IDictionary<TKey1, TValue> source, Func<TKey1, TKey2> keyConverter)
		{
			foreach (var kvp in source)
			{
				// If two source keys convert to the same target key, the one enumerated last wins.
				target [keyConverter.Invoke(kvp.Key)].Value = kvp.Value;
			}
		}
		
		/// <summary>
		/// Takes the key-value pairs in the passed dictionary and sets the corresponding matching values in this object.
		/// </summary>
		public static void Populate<TKey1, TKey2, TValue1, TValue2> (this IDictionary<TKey2, Bindable<TValue2>> target, IDictionary<TKey1, TValue1> source, Func<TKey1, TKey2> keyConverter, Func<TValue1, TValue2> valueConverter)
		{
			foreach (var kvp in source)
			{
				target [keyConverter.Invoke(kvp.Key)].Value = valueConverter.Invoke(kvp.Value);
			}
		}
	}
}
