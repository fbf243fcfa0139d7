/*
 * Names three ways of fitting a template: NoFit, Fit and TopFit.
 */
namespace Externals.Brabedex.Common
{
	public enum TemplateFitting
	{
		NoFit,
		Fit,
		TopFit
	}
}
