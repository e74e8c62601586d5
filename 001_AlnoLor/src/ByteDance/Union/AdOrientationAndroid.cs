/*
 * Maps AdOrientation to the Android integer: Horizontal gives 2, Vertical gives 1, and any other
 * value throws NotSupportedException.
 */
using System;

namespace ByteDance.Union
{
	internal static class AdOrientationAndroid
	{
		public static int ToAndroid(this AdOrientation orientation)
		{
			switch (orientation)
			{
			case AdOrientation.Horizontal:
				return 2;
			case AdOrientation.Vertical:
				return 1;
			default:
				throw new NotSupportedException($"Unknown AdOrientation:{orientation}");
			}
		}
	}
}
