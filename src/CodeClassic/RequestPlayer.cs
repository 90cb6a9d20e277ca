/*
 * Handles the player registration call. PlayerInfoRMSData holds the stored player id, name and
 * udid. PlayerSentContent gathers player, social and device sections from that data into a POST
 * body named "player", and PlayerReceivedContent parses the reply. GetPlayerFromServer asks for a
 * player only while the stored id is still the null value and the network is reachable.
 * ProcessResponse writes the returned id and nickname back and takes the returned udid only when
 * none is stored.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerInfoRMSData
{
	[HideInInspector]
	public long m_nPID = PID_NULL(); //pId
	[HideInInspector]
	public string m_sUserName = string.Empty;
	[HideInInspector]
	public string m_sSUDID = SUDID_NULL(); //udid

	/// <summary>
	/// Returns an int that is widened implicitly wherever it is assigned to the long id fields.
	/// </summary>
	public static int PID_NULL()
	{
		return 0;
	}

	public static string SUDID_NULL()
	{
		return "0";
	}
	
	public PlayerInfoRMSData ()
	{
	}
	
	/// <summary>
	/// Resets the fields to the same values as their initializers.
	/// </summary>
	public void Init()
	{
		m_nPID = PID_NULL();
		m_sUserName = string.Empty;
		m_sSUDID = SUDID_NULL();
	}

	/// <summary>
	/// Returns 1, which is sent as accountType in the social section.
	/// </summary>
	public int GetLoginToMsaAccountTypeUdidGameSpecific()
	{
		return 1;
	}
}

[System.Serializable]
public class PlayerSentContent
{
	public PlayerSent_SetPlayerData SetPlayerData;
	public PlayerSent_SetSocialPlayer SetSocialPlayer;
	public PlayerSent_SetDeviceData SetDeviceData;


	/// <summary>
	/// The constructor leaves all three sections null; RequestPlayer calls Init to create and fill
	/// them before calling ToJson.
	/// </summary>
	public PlayerSentContent()
	{
		
	}
	
	public void Init()
	{
		
		SetPlayerData = new PlayerSent_SetPlayerData();
		SetPlayerData.Init();

		SetSocialPlayer = new PlayerSent_SetSocialPlayer();
		SetSocialPlayer.Init();

		SetDeviceData = new PlayerSent_SetDeviceData();
		SetDeviceData.Init();
	}
}

[System.Serializable]
public class PlayerSent_SetPlayerData
{
	public string username;
	public string avatar;
	public string region;
	public string language;
	public int permanentAccount;
	/// <summary>
	/// Renamed to "params" in the JSON text by the RequestPlayer constructor, in the same way as
	/// the event body.
	/// </summary>
	public string to_replace_with_params;
	
	public string appstore;
		
	public PlayerSent_SetPlayerData()
	{
		username = string.Empty;
		avatar = string.Empty;
		region = string.Empty;
		language = string.Empty;
		permanentAccount = 4;
		to_replace_with_params = string.Empty;
		appstore = string.Empty;
	}
	
	public void Init()
	{
		username = PlayerProgressManager.pPlayerInfoRMSData.m_sUserName;
		avatar = string.Empty;
		region = AppInfo.AppRegionAcronym;
		language = AppInfo.AppLanguageAcronym;
		// permanentAccount is set to 4 by both the constructor and Init.
		permanentAccount = 4;
		to_replace_with_params = string.Empty;
		
		appstore = string.Empty;
	}	
}

[System.Serializable]
public class PlayerSent_SetSocialPlayer
{
	public int accountType;
	public long pid;
	public string userID;
	public string nickname;
		
	public PlayerSent_SetSocialPlayer()
	{
		pid = PlayerInfoRMSData.PID_NULL();
		userID = PlayerInfoRMSData.SUDID_NULL();
		nickname = string.Empty;
	}
	
	/// <summary>
	/// accountType keeps its int default of 0 until Init sets it.
	/// </summary>
	public void Init()
	{
		pid = PlayerProgressManager.pPlayerInfoRMSData.m_nPID;
		accountType = PlayerProgressManager.pPlayerInfoRMSData.GetLoginToMsaAccountTypeUdidGameSpecific();
		userID = PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID;
	}	
}

[System.Serializable]
public class PlayerSent_SetDeviceData
{
	public string platform_id;
	public string udid;
	public string token_udid;
	public string token_idfa;
	public string ip;
	public string os;
	public string jailbroken;
	public string push_token;
	public long client_time;
	public PlayerSent_SetDeviceData()
	{
		platform_id = "1";
		udid = PlayerInfoRMSData.SUDID_NULL();
		token_udid = PlayerInfoRMSData.SUDID_NULL();
		token_idfa = "0000000000";
		ip = "0.0.0.0";
		os = string.Empty;
		jailbroken = string.Empty;
		push_token = string.Empty;
	}
	
	/// <summary>
	/// client_time is 0 from the long default and is set to 0 again here; no real time is filled
	/// in.
	/// </summary>
	public void Init()
	{
		platform_id = "1";
		udid = PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID;
		token_udid = PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID;
		token_idfa = "0000000000";
		ip = "0.0.0.0";
		os = AppInfo.OsVersion;
		jailbroken = string.Empty;
		push_token = string.Empty;
		client_time = 0;
	}
}

[System.Serializable]
public class PlayerReceivedContent
{
	public PlayerReceived_data data;
	
	public PlayerReceivedContent()
	{
		data = new PlayerReceived_data();
	}
	
	/// <summary>
	/// Init pre-fills from the stored player data, so ProcessResponse can tell which fields the
	/// reply actually supplied.
	/// </summary>
	public void Init()
	{
		data.Init();
	}
}

[System.Serializable]
public class PlayerReceived_data
{
	public PlayerReceived_player player;

	public PlayerReceived_data()
	{
		player = new PlayerReceived_player();
	}
	
	public void Init()
	{
		player.Init();
	}
}

[System.Serializable]
public class PlayerReceived_player
{
	public long pId;
	public string nickname;
	public string udid;

	public PlayerReceived_player()
	{
		pId = PlayerInfoRMSData.PID_NULL();
		nickname = string.Empty;
		udid = PlayerInfoRMSData.SUDID_NULL();
	}

	/// <summary>
	/// pId and udid start as the stored values, but nickname starts empty.
	/// </summary>
	public void Init()
	{
		pId = PlayerProgressManager.pPlayerInfoRMSData.m_nPID;
		nickname = string.Empty;
		udid = PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID;
	}
}


public class RequestPlayer : NetRequestBase 
{
	public static bool m_bOnProgress = false;

	public RequestPlayer (RequestManager _controller) : base(_controller)
	{
		PlayerSentContent playerSentContent = new PlayerSentContent();
		playerSentContent.Init();

		string postData = JsonUtility.ToJson(playerSentContent);

		// Renames the placeholder key to "params" across the whole serialized text.
		postData = postData.Replace("to_replace_with_params", "params");

		StartRequest(MethodEnum.post, postData);
	}

	protected override string sRequestName
	{
		get{ return "player";}
	}

	public static void ProcessResponse(string sPayload)
	{
		PlayerReceivedContent playerReceivedContent = new PlayerReceivedContent();
		// Because of Init, a reply without pId writes the stored id back unchanged, while a reply
		// without nickname clears the stored user name.
		playerReceivedContent.Init();

		try
		{
			JsonUtility.FromJsonOverwrite(sPayload, playerReceivedContent);
		}
		catch(System.Exception e)
		{
			Debug.LogError("Error parsing response for player API Call - exception: " + e);
			return;
		}

		if((playerReceivedContent != null) && (playerReceivedContent.data != null) && (playerReceivedContent.data.player != null))
		{
			// The results are written straight into the shared PlayerProgressManager data used by
			// the request builders.
			PlayerProgressManager.pPlayerInfoRMSData.m_nPID = playerReceivedContent.data.player.pId;

			// An existing udid is kept; the server's value only fills in when the stored one is
			// still "0".
			if(PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID == PlayerInfoRMSData.SUDID_NULL())
			{
				PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID = playerReceivedContent.data.player.udid;
			}

			PlayerProgressManager.pPlayerInfoRMSData.m_sUserName = playerReceivedContent.data.player.nickname;
		}
	}

	/// <summary>
	/// Every check must pass: a manager instance exists, no request is flagged as in progress, no
	/// player id is stored yet and the network is connected. Otherwise the call does nothing.
	/// </summary>
	public static void GetPlayerFromServer()
	{
		if(RequestManagerPlayer.Instance != null)
		{
			if(!m_bOnProgress)
			{
				if(PlayerProgressManager.pPlayerInfoRMSData.m_nPID == PlayerInfoRMSData.PID_NULL())
				{
					if(AppInfo.IsConnectedToNetwork(false))
					{
						RequestManagerPlayer.Instance.PlayerNetRequest();
					}
				}
			}
		}
	}
}
