// Stand-in for PUN's Region: a cloud region and its measured ping.
public class Region
{
    public CloudRegionCode Code;
    public int Ping;
}
