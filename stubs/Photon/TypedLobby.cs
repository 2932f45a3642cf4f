// Stand-in for PUN's TypedLobby: the lobby a room is listed in. The stand-in keeps one lobby, the default one.
public class TypedLobby
{
}
