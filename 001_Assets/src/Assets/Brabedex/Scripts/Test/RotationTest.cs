/*
 * Rotates this transform 90 degrees about its local Z axis each time Up Arrow is pressed.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Test
{
	public class RotationTest : BehaviourBase
	{
		public void Update()
		{
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				transform.Rotate(0, 0, 90);
			}
		}
	}
}
