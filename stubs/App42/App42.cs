// Stand-in for the App42 SDK: only its callback interface and the PushNotification value the game's
// scripts name; no service is called.
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.pushNotification
{
	public class PushNotification
	{
		public string userName;
		public string message;
		public string deviceToken;
		public string type;

		public override string ToString()
		{
			return "PushNotification userName: " + userName + ", message: " + message + ", deviceToken: " + deviceToken + ", type: " + type;
		}
	}
}
