/*
 * Carries an error whose message is shown to the user.
 */
using System;

namespace Brabedex.Scripts.MirrorWeb
{
	public class WebPlayerException : Exception
	{
		public WebPlayerException(string message)
			: base(message)
		{
		}
	}
}
