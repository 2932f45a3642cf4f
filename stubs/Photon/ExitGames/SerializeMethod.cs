// Stand-in for ExitGames.Client.Photon's SerializeMethod and DeserializeMethod: the converters of a custom type.
namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);
}
