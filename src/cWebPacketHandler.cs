/*
 * Builds and sends the custom log request. Req_CustomLog turns the play results and one obstacle
 * layout into the string fields of cPacketReqCustomLog, identifies it by the device's unique
 * identifier, and sends it through cWebNetworkManager. If no callback is given, the response goes
 * to Res_CustomLog, which ignores it.
 */
using System;
using UnityEngine;

public class cWebPacketHandler : cSingleton<cWebPacketHandler>
{
    public void Req_CustomLog(int inBestLevel, int inPlayTime, int inStartLevel, int inEndLevel, int inCoin, cObstacleDisposeInfo inObstacleDisposeInfo, Action<bool, cPacketResCustomLog> inResponseCallback = null)
    {
        // Without an obstacle layout, no request is sent and no callback runs.
        if (inObstacleDisposeInfo == null)
        {
            return;
        }

        Action<bool, cPacketResCustomLog> _resultCallback = inResponseCallback;

        if (_resultCallback == null)
        {
            _resultCallback = Res_CustomLog;
        }

        // The device identifier is passed as the packet's user ID.
        string inDevice = SystemInfo.deviceUniqueIdentifier;
        
        cPacketReqCustomLog _reqPacket = new cPacketReqCustomLog(inDevice);
        _reqPacket.userLevel = inBestLevel.ToString();
        _reqPacket.playTime = inPlayTime.ToString();
        _reqPacket.playStartLevel = inStartLevel.ToString();
        _reqPacket.playEndLevel = inEndLevel.ToString();
        _reqPacket.gainCoinCount = inCoin.ToString();
        _reqPacket.hurdleId = inObstacleDisposeInfo.Index.ToString();
        _reqPacket.hurdleSpeed1 = inObstacleDisposeInfo.Speed_1.ToString();
        _reqPacket.hurdleSpeed2 = inObstacleDisposeInfo.Speed_2.ToString();
        _reqPacket.hurdleGroupCount = inObstacleDisposeInfo.GroupCount.ToString();
        _reqPacket.hurdleGroupDelay = inObstacleDisposeInfo.GroupDelayTime.ToString();
        // The generate delay is sent as the hurdle play time; Size and EndDistance are not sent.
        _reqPacket.hurdlePlayTime = inObstacleDisposeInfo.GenerateDelayTime.ToString();
        _reqPacket.hurdleFrontGap = inObstacleDisposeInfo.Interval.ToString();
        _reqPacket.hurdleBackGap = inObstacleDisposeInfo.IntervalBackward.ToString();
        _reqPacket.hurdleStartLocation = inObstacleDisposeInfo.StartDistance.ToString();
        _reqPacket.hurdleMoveType = inObstacleDisposeInfo.MoveType.ToString();
        _reqPacket.hurdleOpenRetentionTime = inObstacleDisposeInfo.OpenHolding.ToString();
        _reqPacket.hurdleCloseRetentionTime = inObstacleDisposeInfo.CloseHolding.ToString();

        cMonoSingleton<cWebNetworkManager>.Instance.Send<cPacketResCustomLog>(_reqPacket.GetUrl(), _reqPacket.GetHttpData(), _resultCallback);
    }

    private void Res_CustomLog(bool inIsReciveResult, cPacketResCustomLog inResData)
    {
    }

}
