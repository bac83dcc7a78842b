// Stand-in for the RevMob ads plug-in: shows nothing, prints what it would show, and sends AdDisplayed
// with the ad type to the named GameObject, as the real plug-in does.
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string message);
	void InstallDidFail(string message);
}

public class RevMob
{
	public enum Position { TopLeft }

	readonly Dictionary<string, string> appIds;
	readonly string gameObjectName;
	RevMobLink enlace;

	RevMob(Dictionary<string, string> appIds, string gameObjectName)
	{
		this.appIds = appIds == null ? new Dictionary<string, string>() : new Dictionary<string, string>(appIds);
		this.gameObjectName = gameObjectName;
	}

	/// <summary>Starts a session; the ad callbacks go to the GameObject with that name.</summary>
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		RevMob revmob = new RevMob(appIds, gameObjectName);
		Debug.Log("RevMob: session started for app " + revmob.AppId() + ", callbacks to " + gameObjectName);
		return revmob;
	}

	string AppId()
	{
		string id;
		// Only the "Android" entry is read, and only for the log; the real plug-in starts its
		// session with the id for the platform it runs on, taken from the "Android" or "IOS"
		// entry.
		return appIds.TryGetValue("Android", out id) ? id : "(no Android app id)";
	}

	/// <summary>Tells the named GameObject that an ad of that type is on screen.</summary>
	internal void Mostrado(string tipo)
	{
		GameObject receptor = GameObject.Find(gameObjectName);
		if (receptor == null)
		{
			Debug.Log("RevMob: no GameObject named " + gameObjectName + " to tell that the " + tipo + " was displayed");
			return;
		}
		receptor.SendMessage("AdDisplayed", tipo, SendMessageOptions.DontRequireReceiver);
	}

	public RevMobBanner CreateBanner(Position position, int x, int y, int width, int height)
	{
		return new RevMobBanner(this, position, x, y, width, height);
	}

	public RevMobFullscreen CreateFullscreen()
	{
		return new RevMobFullscreen(this);
	}

	public RevMobPopup CreatePopup()
	{
		return new RevMobPopup(this);
	}

	public RevMobLink CreateAdLink()
	{
		enlace = new RevMobLink(this);
		return enlace;
	}

	/// <summary>Opens the link made by CreateAdLink (or a new one).</summary>
	public void OpenAdLink()
	{
		if (enlace == null)
			enlace = new RevMobLink(this);
		enlace.Open();
		enlace = null;
	}

	public void PrintEnvironmentInformation()
	{
		Debug.Log("RevMob: stand-in plug-in, app " + AppId() + ", callbacks to " + gameObjectName + ", platform " + Application.platform);
	}
}

public class RevMobBanner
{
	readonly RevMob revmob;
	readonly string lugar;
	bool liberado;

	internal RevMobBanner(RevMob revmob, RevMob.Position position, int x, int y, int width, int height)
	{
		this.revmob = revmob;
		lugar = position + " (" + x + ", " + y + ", " + width + "x" + height + ")";
	}

	public void Show()
	{
		if (liberado)
		{
			Debug.Log("RevMob: banner already released, nothing shown");
			return;
		}
		Debug.Log("RevMob: would show a banner at " + lugar);
		revmob.Mostrado("Banner");
	}

	public void Release()
	{
		if (!liberado)
			Debug.Log("RevMob: banner at " + lugar + " released");
		liberado = true;
	}
}

public class RevMobFullscreen
{
	readonly RevMob revmob;

	internal RevMobFullscreen(RevMob revmob)
	{
		this.revmob = revmob;
	}

	public void Show()
	{
		Debug.Log("RevMob: would show a fullscreen ad");
		revmob.Mostrado("Fullscreen");
	}
}

public class RevMobPopup
{
	readonly RevMob revmob;

	internal RevMobPopup(RevMob revmob)
	{
		this.revmob = revmob;
	}

	public void Show()
	{
		Debug.Log("RevMob: would show a popup ad");
		revmob.Mostrado("Popup");
	}
}

public class RevMobLink
{
	readonly RevMob revmob;

	internal RevMobLink(RevMob revmob)
	{
		this.revmob = revmob;
	}

	public void Open()
	{
		Debug.Log("RevMob: would open an ad link");
		revmob.Mostrado("Link");
	}
}
