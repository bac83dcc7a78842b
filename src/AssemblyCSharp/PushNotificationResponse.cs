/*
 * Stores a text form of the result of an App42 call, from either the success or the failure path,
 * so it can be read back later through getResult.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
namespace AssemblyCSharp
{
		public class PushNotificationResponse:com.shephertz.app42.paas.sdk.csharp.App42CallBack
		{

				private string result = string.Empty;
		
		public void OnSuccess (object response)
		{

			// Each callback overwrites the previous text, so getResult returns only the outcome of
			// the most recent call.
			result = response.ToString();	
			if (response is PushNotification) {
					PushNotification ar = (PushNotification)response;
					}
		
		}
		
		public void OnException (System.Exception e)
		{
			result = e.ToString();
			Debug.Log("Exception : " + e);
		}
		
		public string getResult ()
		{
			return result;
		}
	}
}
