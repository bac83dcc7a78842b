/*
 * Keeps the text of the latest App42 success or exception in a static field that every instance
 * shares.
 */
using System;
using UnityEngine;

public class Callback : com.shephertz.app42.paas.sdk.csharp.App42CallBack
{
    public static string response = string.Empty;

    public void OnSuccess(object result)
    {
        response = result.ToString();
    }

    public void OnException(Exception ex)
    {
        Debug.Log("EDITEOR---" + ex.ToString());
        response = ex.ToString();
    }
}
