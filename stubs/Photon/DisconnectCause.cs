// Stand-in for PUN's DisconnectCause: the reason of a failed connection.
// The one-process stand-in never fails to connect, so it produces no cause; the type exists for the game's callbacks that take one.
public enum DisconnectCause
{
}
