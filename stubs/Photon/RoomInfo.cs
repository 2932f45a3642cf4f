// Stand-in for PUN's RoomInfo: a room as listed in the lobby (name, size and the properties shown in the lobby).
using ExitGames.Client.Photon;

public class RoomInfo
{
    protected string nameField;
    protected byte maxPlayersField;
    protected Hashtable customPropertiesField = new Hashtable();

    internal RoomInfo(string roomName, byte maxPlayers, Hashtable properties)
    {
        nameField = roomName;
        maxPlayersField = maxPlayers;
        customPropertiesField = properties;
    }

    public string name => nameField;

    public int maxPlayers => maxPlayersField;

    public Hashtable customProperties => customPropertiesField;
}
