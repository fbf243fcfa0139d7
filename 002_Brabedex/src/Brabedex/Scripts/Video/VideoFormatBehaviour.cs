/*
 * Component that only holds a Format string.
 */
using UnityEngine;

namespace Brabedex.Scripts.Video
{
	public class VideoFormatBehaviour : MonoBehaviour
	{
		public string Format;
	}
}
