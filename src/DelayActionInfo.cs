/*
 * Pairs an Action with a delay time, which defaults to zero when omitted.
 */
using UnityEngine;
using System;

public class DelayActionInfo
{
    public Action _action;
    public float _dalayTime;

    public DelayActionInfo( Action act, float delayTime = 0f )
    {
        _action = act;
        _dalayTime = delayTime;
    }
}
