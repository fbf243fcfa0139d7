/*
 * Declares one Update call that takes a float time, for objects a caller moves forward.
 */
namespace Mokus.Interfaces
{
    public interface IUpdatable
    {
        void Update(float time);
    }
}
