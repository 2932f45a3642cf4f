// Stand-in for PUN's RoomOptions: the settings of a room to create.
using ExitGames.Client.Photon;

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby = new string[0];
}
