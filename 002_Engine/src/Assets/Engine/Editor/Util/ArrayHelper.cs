/*
 * Builds new int arrays with one element appended or removed by copying through an ArrayList. The
 * input array is never changed, and a null array throws when it is enumerated.
 */
using System;
using System.Collections;

namespace Assets.Engine.Editor.Util
{
	public static class ArrayHelper
	{

		/// <summary>
		/// Adds an integer to an array of integers
		/// </summary>
		/// <param name="n">Element to be added</param>
		/// <param name="list">Array of integer</param>
		public static int[] Add(int n, int[] list)
		{
			ArrayList arrayList = new ArrayList();
			foreach (var i in list)
			{
				arrayList.Add(i);
			}
			arrayList.Add(n);
			// For example, Add(4, {1, 2}) returns {1, 2, 4}.
			return (arrayList.ToArray(typeof (int)) as int[]);
		}

		/// <summary>
		/// Removes the an integer in array of integers
		/// </summary>
		/// <param name="index">Index - where element should be removed</param>
		/// <param name="list">List of integer</param>
		public static int[] Remove(int index, int[] list)
		{
			ArrayList arrayList = new ArrayList();
			foreach (var i in list)
			{
				arrayList.Add(i);
			}
			// For example, Remove(0, {7, 8}) returns {8}. An index outside the array throws
			// ArgumentOutOfRangeException.
			arrayList.RemoveAt(index);
			return (arrayList.ToArray(typeof (int)) as int[]);
		}
	}
}
