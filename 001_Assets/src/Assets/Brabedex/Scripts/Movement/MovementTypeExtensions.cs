/*
 * Page and Scroll are the movement types treated as container movement.
 */
namespace Assets.Brabedex.Scripts.Movement
{
public static class MovementTypeExtensions
{
	public static bool IsContainerType(this MovementType type)
	{
		return type == MovementType.Page || type == MovementType.Scroll;
	}
}
}
