// Stand-in for the Thinksquirrel CameraShake asset: camera shake is a visual only, so Shake does
// nothing.
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake
	{
		public static void Shake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay)
		{
		}
	}
}
