/// <summary>
/// Base of a response packet; the server answers 0 in resultCode when it took the request.
/// </summary>
public class cWebPacketResBase
{
    public int resultCode;
}
