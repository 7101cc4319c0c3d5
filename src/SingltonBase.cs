/*
 * Creates one shared T per type on the first Instance access, then returns that same object.
 */
using UnityEngine;
using System;

public abstract class SingltonBase<T> where T :class, new() 
{
	private static T instatnce = null;

	public static T Instance
	{
		get
		{
			if( instatnce == null )
			{
				instatnce = Activator.CreateInstance<T>();
			}
			return instatnce;
		}
	}
	
	protected  SingltonBase(){
 	}
}
