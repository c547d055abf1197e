/// <summary>
/// Five connection states with implicit values 0 to 4, starting with Disconnected.
/// </summary>
public enum ConnectionState
{
    Disconnected, Connecting, Connected, Disconnecting, InitializingApplication
}
