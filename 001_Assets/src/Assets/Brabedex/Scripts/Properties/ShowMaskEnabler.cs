/*
 * An empty component that adds no members to its BehaviourBase parent.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ShowMaskEnabler : BehaviourBase
	{
	}
}
