using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The receiving half of LVUIEventListener: listeners register under an event name, and
/// Broadcast calls the method of that name on each of them.
/// </summary>
public static class LVEventListener
{
	private static Multimap<string, MonoBehaviour> m_Listeners = new Multimap<string, MonoBehaviour>();

	public static void AddListener( string eventName, MonoBehaviour listener )
	{
		m_Listeners.Add(eventName, listener);
	}

	public static void RemoveListener( string eventName, MonoBehaviour listener )
	{
		m_Listeners.Remove(eventName, listener);
	}

	/// <summary>
	/// Calls eventName on every listener, passing as many of args as the method takes.
	/// </summary>
	public static void Broadcast( string eventName, params object[] args )
	{
		if( !m_Listeners.ContainsKey(eventName) )
		{
			return;
		}
		if( args == null )
		{
			args = new object[0];
		}

		// A copy, since handlers may add or remove listeners.
		List<MonoBehaviour> list = new List<MonoBehaviour>(m_Listeners[eventName]);
		foreach( MonoBehaviour listener in list )
		{
			if( listener == null )
			{
				continue;
			}

			MethodInfo method = FindMethod(listener.GetType(), eventName, args.Length);
			if( method == null )
			{
				continue;
			}

			object[] param = new object[method.GetParameters().Length];
			Array.Copy(args, param, param.Length);
			method.Invoke(listener, BindingFlags.DoNotWrapExceptions, null, param, null);
		}
	}

	/// <summary>
	/// The method named name, on the type or a base type (private too), with the most parameters
	/// that argCount can fill.
	/// </summary>
	static MethodInfo FindMethod( Type type, string name, int argCount )
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for( ; type != null; type = type.BaseType )
		{
			MethodInfo best = null;
			foreach( MethodInfo one in type.GetMethods(flags) )
			{
				int count = one.GetParameters().Length;
				if( one.Name == name && count <= argCount && (best == null || count > best.GetParameters().Length) )
				{
					best = one;
				}
			}
			if( best != null )
			{
				return best;
			}
		}
		return null;
	}
}
