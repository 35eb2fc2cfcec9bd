/*
 * Reports connectivity, and the HTML builders check it before adding video.
 */
namespace RalteNor.Contenido
{
    public interface IReachability
    {
        bool IsConnected();
    }
}
