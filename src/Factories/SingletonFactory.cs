/*
 * Lazily builds one shared instance per type argument, using a double-checked lock so that
 * concurrent first callers get the same object.
 */
using System;
using System.Runtime.CompilerServices;

namespace Norvetor.Common.Factories
{
	internal class SingletonFactory<T>
	{
		private static object creationLock = new object();
		private static T theInstance = default(T);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static T GetInstance()
		{
			if (theInstance == null)
			{
				lock (creationLock)
				{
					if (theInstance == null)
					{
						// Passing true lets Activator use a non-public parameterless constructor.
						theInstance = (T)Activator.CreateInstance(typeof(T), true);
					}
				}
			}
			return theInstance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Invalidate()
		{
			theInstance = default(T);
		}
	}
}
