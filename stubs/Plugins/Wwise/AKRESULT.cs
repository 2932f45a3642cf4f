// Stand-in for the Wwise Unity integration's AKRESULT: a sound engine call's result code (the one returned here).
public enum AKRESULT
{
    AK_Success = 1
}
