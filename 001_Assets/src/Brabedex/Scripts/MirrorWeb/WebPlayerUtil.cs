using System.Web;
using UnityEngine;

namespace Brabedex.Scripts.MirrorWeb
{
	public static class WebPlayerUtil
	{
		// The decoded value of a parameter in the query of the page's address; null when there is
		// no such parameter.
		public static string getParameterByName(string str)
		{
			string url = Application.absoluteURL;
			int queryStart = url.IndexOf('?');
			if (queryStart < 0)
			{
				return null;
			}

			string query = url.Substring(queryStart + 1).Split('#')[0];
			return HttpUtility.ParseQueryString(query)[str];
		}
	}
}
