/*
 * Response type the custom log send is typed with; it adds no fields.
 */
using UnityEngine;

public class cPacketResCustomLog : cWebPacketResBase
{
    public cPacketResCustomLog()
    {
    }
}
