/*
 * Typed clone contract. Because T is declared out, an ICloneable<Derived> can be used as an
 * ICloneable<Base>.
 */
namespace Assets.Telriren.UnityUtils.Data
{
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
