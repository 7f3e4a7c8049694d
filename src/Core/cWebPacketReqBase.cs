using LitJson;

/// <summary>
/// Base of a request packet: its public fields, userID among them, are sent as the JSON body to
/// the server address plus _url.
/// </summary>
public class cWebPacketReqBase
{
    protected string _url;

    public string userID;

    public cWebPacketReqBase(string inUserID)
    {
        userID = inUserID;
    }

    public string GetUrl()
    {
        return _url;
    }

    public string GetHttpData()
    {
        return JsonMapper.ToJson(this);
    }
}
