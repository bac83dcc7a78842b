/*
 * Groups App42 credentials and the game name as instance fields, and push-notification and device
 * settings as compile-time constants.
 */
using UnityEngine;
public class Constants
{
    public string apiKey = "YOUR_APP42_API_KEY";
    public string secretKey="YOUR_APP42_SECRET_KEY";
    public string gameName="nokabe";

	public const string GoogleProjectNo = "YOUR_GOOGLE_PROJECT_NUMBER";
	public const string UserId = "demoUser";
	public const string CallBackMethod = "Success";
	public const string GameObjectName="Nokabe";
	public const string DeviceType = "Android";
}
