using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;

/// <summary>
/// Declares an empty MonoBehaviour with no members of its own.
/// </summary>
public class PushNotificationTest : MonoBehaviour {

}
