namespace Brabedex.Scripts.MirrorWeb
{
	public static class WebPlayerUtil
	{
		public static string getParameterByName(string str)
		{
			return null;
		}
	}
}
