/*
 * Config asset loaded from a resources path that holds two sprites, Image and Vector.
 */
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Library
{
	[CreateAssetMenu(fileName = "AssetsIcons", menuName = "Config/AssetsIcons")]
	[ResourcesPath("Config/AssetsIcons", false)]
	public class AssetsIcons : ResourceScriptaleObject<AssetsIcons>
	{
		public Sprite Image;
		public Sprite Vector;
	}
}
