/*
 * An interface with no members, so implementing it asks for nothing.
 */
namespace Externals.Brabedex.Common
{
	public interface ITemplateCoordsProcessor
	{
	}
}
