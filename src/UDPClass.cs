/*
 * Holds one received touch point as integer screen coordinates and a type, and the parameterless
 * constructor leaves type 0, which the UDP managers skip as no click.
 */
using System;
using UnityEngine;
public class UDPClass 
{
    public int XPos;
    public int YPos;
    public int Type;
    public UDPClass(int x,int y,int t)
    {
        XPos = x;
        YPos = y;
        Type = t;
    }
    public UDPClass()
    {
        Type = 0;
    }
}
