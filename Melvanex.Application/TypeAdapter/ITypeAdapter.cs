/*
 * Contract for building a TTarget object from a TSource object.
 */
namespace Melvanex.Application.TypeAdapter
{
    public interface ITypeAdapter
    {
        TTarget Create<TSource, TTarget>(TSource source);
    }
}
