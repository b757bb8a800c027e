/*
 * Defines analytics records that note where and when something happened in the game and serialize
 * to JSON. GameStat gathers shared context through FillCommon: local date, real and scene time,
 * level or scene name, platform and ruby balance. Only the int and string constructors call it.
 * ErrorEvent adds log details under the event "error", and GameInit adds device, save and login
 * data for a game start. Both subclasses override the virtual SerializeJson and write the parent's
 * fields themselves instead of calling the base.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStat : AbstractRequest
{
	public string evnt;
	public string levelName;
	public float time;
	public string date;
	public float sceneTime;
	public string platform;
	public int rubies;
	//------ Decoder region breakpoint ------

    public GameStat()
	{
    }

	/// <summary>
	/// The argument is unused; it only selects the constructor that fills the shared context
	/// without setting evnt.
	/// </summary>
	public GameStat(int dummy)
	{
        FillCommon();
	}

    public GameStat(string evnt) : this()
	{
        FillCommon();
		this.evnt = evnt;
	}

	public override string Serialize()
	{
		return SerializeJson().ToString();
	}

	/// <summary>
	/// Virtual, so a list typed as GameStat, as GameUpdate holds, writes each subclass's own
	/// fields. Zero numbers and null strings are omitted.
	/// </summary>
	public virtual JsonObject SerializeJson()
	{
        var result = new JsonObject();
        result.Add("_t", "GameStat");
		if(evnt != null)
			result.Add("evnt", evnt);
		if(levelName != null)
			result.Add("levelName", levelName);
		if(time != 0)
			result.Add("time", time);
		if(date != null)
			result.Add("date", date);
		if(sceneTime != 0)
			result.Add("sceneTime", sceneTime);
		if(platform != null)
			result.Add("platform", platform);
		if(rubies != 0)
			result.Add("rubies", rubies);
		return result;
	}

	private void FillCommon()
	{
		// Local time formatted with the current culture, so the AM/PM text from tt depends on that
		// culture.
		date = System.DateTime.Now.ToString("dd/MM/yyyy h:mm tt");
		// Real seconds since startup; sceneTime instead takes Unity's Time.time, which follows the
		// time scale.
		time = Time.realtimeSinceStartup;
		sceneTime = Time.time;
		levelName = The.levelAbstract != null ? The.levelAbstract.name : SceneManager.GetActiveScene().name;
		platform = Utils.GetPlatform().ToString();
		rubies = Wealth.Get(WealthType.RUBIES);
	}

    public override string url => null;
}

public class ErrorEvent : GameStat
{
    public string errorType;
    public string logString;
    public string stackTrace;
    
    
    /// <summary>
    /// Leaves every field at its default, with no shared context filled.
    /// </summary>
    public ErrorEvent()
	{
    }

    /// <summary>
    /// Chains through GameStat(string), which fills the shared context and then sets evnt to
    /// "error".
    /// </summary>
    public ErrorEvent(string errorType, string logString, string stackTrace) : base("error")
	{
        this.errorType = errorType;
        this.logString = logString;
        this.stackTrace = stackTrace;
    }
    //------ Decoder region breakpoint ------
    
    public override string Serialize()
	{
		return SerializeJson().ToString();
	}

    /// <summary>
    /// The parent block must be kept in step with GameStat.SerializeJson by hand, since the base
    /// method is not called.
    /// </summary>
    public override JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "ErrorEvent");
		if(errorType != null)
			result.Add("errorType", errorType);
		if(logString != null)
			result.Add("logString", logString);
		if(stackTrace != null)
			result.Add("stackTrace", stackTrace);
        // Parent
		if(evnt != null)
			result.Add("evnt", evnt);
		if(levelName != null)
			result.Add("levelName", levelName);
		if(time != 0)
			result.Add("time", time);
		if(date != null)
			result.Add("date", date);
		if(sceneTime != 0)
			result.Add("sceneTime", sceneTime);
		if(platform != null)
			result.Add("platform", platform);
		if(rubies != 0)
			result.Add("rubies", rubies);
		return result;
	}
}

public class GameInit : GameStat
{
    public string token;
    public string localSaveHash;
    public string remoteSaveHash;
    public int diamonds;
    public string id;
    public string processor;
    public string device;
    public string gpu;
    public string language;
    public string version;
    public string deviceId;
    public bool wwwFallback;
    
    
    public GameInit()
	{
	}
	
    
    /// <summary>
    /// base(0) fills the shared context first; the platform argument then replaces the platform
    /// FillCommon detected. version and wwwFallback are not set here.
    /// </summary>
    public GameInit(string token, string localSaveHash, string remoteSaveHash, int diamonds, string language, string platform) : base(0)
	{
		evnt = "game_start";
		id = GlobalSetup.deviceID;
		processor = SystemInfo.processorType;
		device = SystemInfo.deviceName;
		gpu = SystemInfo.graphicsDeviceName;
		this.language = language;
		this.platform = platform;
		deviceId = GlobalSetup.deviceID;
        this.token = token;
		this.localSaveHash = localSaveHash;
		this.remoteSaveHash = remoteSaveHash;
		this.diamonds = diamonds;
	}
    //------ Decoder region breakpoint ------

	public override string Serialize()
	{
		return SerializeJson().ToString();
	}

    public override JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "GameInit");
		if(token != null)
			result.Add("token", token);
		if(localSaveHash != null)
			result.Add("localSaveHash", localSaveHash);
		if(remoteSaveHash != null)
			result.Add("remoteSaveHash", remoteSaveHash);
		if(diamonds != 0)
			result.Add("diamonds", diamonds);
		if(id != null)
			result.Add("id", id);
		if(processor != null)
			result.Add("processor", processor);
		if(device != null)
			result.Add("device", device);
		if(gpu != null)
			result.Add("gpu", gpu);
		if(language != null)
			result.Add("language", language);
		if(version != null)
			result.Add("version", version);
		if(deviceId != null)
			result.Add("deviceId", deviceId);
		// Written only when true, since false is the default.
		if(wwwFallback)
			result.Add("wwwFallback", wwwFallback);
        // Parent
		if(evnt != null)
			result.Add("evnt", evnt);
		if(levelName != null)
			result.Add("levelName", levelName);
		if(time != 0)
			result.Add("time", time);
		if(date != null)
			result.Add("date", date);
		if(sceneTime != 0)
			result.Add("sceneTime", sceneTime);
		if(platform != null)
			result.Add("platform", platform);
		if(rubies != 0)
			result.Add("rubies", rubies);
		return result;
	}


	/// <summary>
	/// Needs a non-null saveState, whose hashes are read as soon as the statistics checks pass.
	/// With levelOfStatistic below 2, or statistics disabled, nothing is queued. Otherwise one
	/// GameInit is added and Apply follows at once, with "unauthorized" as the token when there is
	/// no auth data.
	/// </summary>
	public static void PlayerAuthorized(AuthData currentAuth, SaveProgressState saveState, int diamonds, string platform)
	{
		if(The.setup.levelOfStatistic < 2)
			return;
		if(The.setup.statisticEnabled)
		{
			StatisticCollector.Add(new GameInit(currentAuth != null ? currentAuth.loginToken : "unauthorized",
                saveState.localSaveHash, saveState.remoteSaveHash, diamonds, Localization.language, platform));
			StatisticCollector.Apply();
		}
	}
}
