/*
 * Names the four states a connection moves through.
 */
namespace PrintAgent.Models
{
    public enum ConnectionStateEnum
    {
        Connecting,
        Connected,
        Reconnecting,
        Disconnected        
    }
}
