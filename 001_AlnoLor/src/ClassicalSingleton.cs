/*
 * Lazily creates one shared T on first Instance access, without locking.
 */
using UnityEngine;

public class ClassicalSingleton<T> where T : new()
{
	protected static T mInstance;
	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new T();
			}
			return mInstance;
		}
	}
}
