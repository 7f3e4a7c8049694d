/*
 * Request packet for a custom play log. Every value travels as a string, and the constructor
 * points the request at its log path and passes the user ID to the base packet.
 */
using UnityEngine;

public class cPacketReqCustomLog : cWebPacketReqBase
{
    public string userLevel;
    public string playTime;
    public string playStartLevel;
    public string playEndLevel;
    public string gainCoinCount;
    public string hurdleId;
    public string hurdleSpeed1;
    public string hurdleSpeed2;
    public string hurdleGroupCount;
    public string hurdleGroupDelay;
    public string hurdlePlayTime;
    public string hurdleFrontGap;
    public string hurdleBackGap;
    public string hurdleStartLocation;
    public string hurdleMoveType;
    public string hurdleOpenRetentionTime;
    public string hurdleCloseRetentionTime;

    public cPacketReqCustomLog(string inUserID) : base(inUserID)
    {
        _url = "/REQ_LogInsert";
    }

}
