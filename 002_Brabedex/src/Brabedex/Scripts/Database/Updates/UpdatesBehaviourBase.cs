/*
 * Loads the UpdateConfig stored under UpdateId and calls UpdateApplication when its Version
 * differs from Application.version. A missing row does nothing. A WebException ends the check
 * silently, while other exceptions reach the caller.
 */
using System.Net;
using System.Threading.Tasks;
using Brabedex.Scripts.Database.Common;
using UnityEngine;

namespace Brabedex.Scripts.Database.Updates
{
	public abstract class UpdatesBehaviourBase : DatabaseBehaviour
	{
		protected abstract string UpdateId { get; }


		public async Task CheckForUpdates() {
			try
			{
				await DoCheckForUpdates();
			}
			catch (WebException) {}
		}

		private async Task DoCheckForUpdates() {
			var data = await LoadAsync<UpdateConfig>(UpdateId);
			if (data != null && data.Version != Application.version) UpdateApplication(data);
		}

		protected abstract void UpdateApplication(UpdateConfig data);
	}
}
