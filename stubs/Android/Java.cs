// Stand-in for Mono.Android's Java bindings: the base of every Java object and the serializable marker.
namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.IO
{
    public interface ISerializable
    {
    }
}
