/*
 * On Awake, fills the ListView on the same GameObject with ten entries of the same string.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Test
{
	public class ListViewTest : BehaviourBase
	{
		private ListView _listView;

		protected override void Awake()
		{
			base.Awake();

			_listView = GetComponent<ListView>();
			for (int i = 0; i < 10; i++)
			{
				_listView.Add("Huj");
			}
		}
	}
}
