using Brabedex.Scripts.Video;

namespace Externals.Brabedex.Common
{
	public interface ITemplateCoordsProcessor
	{
		ITemplateCoords ProcessCoords(TemplateCoords coords);
	}
}
