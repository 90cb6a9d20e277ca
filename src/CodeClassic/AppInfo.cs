using System.Globalization;
using System.Runtime.InteropServices;
using UnityEngine;

public static class AppInfo
{
	public static string AppVersion
	{
		get { return Application.version; }
	}

	// the version with the platform of the build, as the game server tells the clients apart
	public static string CompleteVersionName
	{
		get { return Application.platform + " " + Application.version; }
	}

	public static string OsVersion
	{
		get { return RuntimeInformation.OSDescription; }
	}

	// the language the game's texts are in
	public static string AppLanguageAcronym
	{
		get { return GlobalDataManager.TXT.m_eLanguage.ToString().ToLowerInvariant(); }
	}

	public static string AppRegionAcronym
	{
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}

	// whether the device reaches a network (the engine's reachability); carrier data counts unless refused
	public static bool IsConnectedToNetwork(bool bAllowCarrierDataNetwork = true)
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				return bAllowCarrierDataNetwork;
			default:
				return false;
		}
	}
}
