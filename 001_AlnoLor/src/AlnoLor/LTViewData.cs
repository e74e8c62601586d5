/*
 * Plain holder for a start position, start rotation and start time.
 */
using UnityEngine;

namespace AlnoLor
{
	public class LTViewData
	{
		public Vector3 startPosition;

		public Quaternion startRotation;

		public float startTime;
	}
}
