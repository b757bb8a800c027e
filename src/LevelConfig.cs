/*
 * Converts a level description between JSON and a LevelConfig and answers questions about the
 * loaded board and its goals. DeserializeJson fills a caller-supplied instance field by field, and
 * SerializeJson builds the reverse object. After loading, GetCell maps board coordinates through
 * offsetX and offsetY onto the rows list. The goal-text methods combine WinCondition, limits and
 * TargetCandies into localization keys and format arguments. Check, AddRow and RemoveRow keep rows
 * and numberOfRows in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

public class LevelConfig : LevelConfigBoard {
    public int numberOfColumns;
	public int numberOfRows;
	public int numberOfColours = 6;
	public int MaxColumnCount = 17;
	public bool generateNormalCandies = true;
	public float ChocolateSpawnDelay;
	public List<Row> rows;
    public ItemKind follow;
    public int offsetX; //Расстояние между координатами доски в конфиге и координатами строк в массиве структуры уровня. Только для SpecificZone.
    public int offsetY; //Для всех остальных режимов = 0.

	/// <summary>
	/// Parses the text and hands the object to DeserializeJson, which mutates and returns the given
	/// result.
	/// </summary>
	public static LevelConfig Deserialize(string s, LevelConfig result) {
		return DeserializeJson(JsonObject.Parse(s), result);
	}
	
	/// <summary>
	/// A null source returns null and leaves result untouched. Float fields are assigned only when
	/// the read number is not NaN, so they otherwise keep their prior value. Lists are replaced
	/// only when their array is present. Enum fields are reset to None first, then parsed by name;
	/// if the decoded name is empty the field stays None.
	/// </summary>
	public static LevelConfig DeserializeJson(JsonObject source, LevelConfig result) {
		if(source == null) { return null; }
		result.numberOfColumns = (int)source.GetLong("numberOfColumns");
		result.numberOfRows = (int)source.GetLong("numberOfRows");
		result.numberOfColours = (int)source.GetLong("numberOfColours");
		result.MaxColumnCount = (int)source.GetLong("MaxColumnCount");
		{
			var temp = (float)source.GetNumber("ChocolateSpawnDelay");
			if(!float.IsNaN(temp))
				result.ChocolateSpawnDelay = temp;
		}
        // A fresh list is built, so rows already held by result are dropped, not merged.
        JSONArray jsonRows = source.GetArray("rows");
		if(jsonRows != null) {
			result.rows = new List<Row>();
			foreach(JSONValue jsonRowsItem in jsonRows) {
				var w = Row.DeserializeJson(jsonRowsItem.Obj);
				result.rows.Add(w);
			}
		}
		result.follow = ItemKind.None;
		// Enum.Parse throws on a name that isn't a member of ItemKind; the catch logs it and
		// follow stays None, so one bad enum doesn't abort the rest of the load.
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("follow")); if(buf!=string.Empty) { result.follow = (ItemKind) Enum.Parse(typeof(ItemKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.generateNormalCandies = source.GetBoolean("generateNormalCandies");
		result.offsetX = (int)source.GetLong("offsetX");
		result.offsetY = (int)source.GetLong("offsetY");
		{
			var temp = (float)source.GetNumber("secondStarKoef");
			if(!float.IsNaN(temp))
				result.secondStarKoef = temp;
		}
		{
			var temp = (float)source.GetNumber("thirdStarKoef");
			if(!float.IsNaN(temp))
				result.thirdStarKoef = temp;
		}
		{
			var temp = (float)source.GetNumber("fourthStarKoef");
			if(!float.IsNaN(temp))
				result.fourthStarKoef = temp;
		}
        JSONArray jsonTargetCandies = source.GetArray("TargetCandies");
		if(jsonTargetCandies != null) {
			result.TargetCandies = new List<ItemCount>();
			foreach(JSONValue jsonTargetCandiesItem in jsonTargetCandies) {
				var w = ItemCount.DeserializeJson(jsonTargetCandiesItem.Obj);
				result.TargetCandies.Add(w);
			}
		}
        JSONArray jsonItemGenerator = source.GetArray("ItemGenerator");
		if(jsonItemGenerator != null) {
			result.ItemGenerator = new List<ItemGeneratorConfig>();
			foreach(JSONValue jsonItemGeneratorItem in jsonItemGenerator) {
				var w = ItemGeneratorConfig.DeserializeJson(jsonItemGeneratorItem.Obj);
				result.ItemGenerator.Add(w);
			}
		}
        JSONArray jsonTutorial = source.GetArray("tutorial");
		if(jsonTutorial != null) {
			result.tutorial = new List<TutorialStep>();
			foreach(JSONValue jsonTutorialItem in jsonTutorial) {
				var w = TutorialStep.DeserializeJson(jsonTutorialItem.Obj);
				result.tutorial.Add(w);
			}
		}
		result.tutorialRandomSeed = (int)source.GetLong("tutorialRandomSeed");
		result.IndexTotal = (int)source.GetLong("IndexTotal");
		result.Campaign = Campaign.None;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("Campaign")); if(buf!=string.Empty) { result.Campaign = (Campaign) Enum.Parse(typeof(Campaign), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.CampaignOriginal = Campaign.None;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("CampaignOriginal")); if(buf!=string.Empty) { result.CampaignOriginal = (Campaign) Enum.Parse(typeof(Campaign), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.Index = (int)source.GetLong("Index");
		result.IndexOriginal = (int)source.GetLong("IndexOriginal");
		result.TargetScore = (int)source.GetLong("TargetScore");
		result.author = source.GetString("author");
		result.authorEmail = source.GetString("authorEmail");
		result.id = source.GetString("id");
		result.description = source.GetString("description");
		result.WinCondition = WinCondition.None;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("WinCondition")); if(buf!=string.Empty) { result.WinCondition = (WinCondition) Enum.Parse(typeof(WinCondition), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.MoveLimit = (int)source.GetLong("MoveLimit");
		result.TimeLimit = (int)source.GetLong("TimeLimit");
		result.version = (int)source.GetLong("version");
		result.patchVersion = (int)source.GetLong("patchVersion");
		result.IntroScene = source.GetString("IntroScene");

		// Without a requirements object the existing requirements value is kept.
		JsonObject jsonRequirementsObj = source.GetObject("requirements");
		if(jsonRequirementsObj != null) {
			result.requirements = LevelRequirements.DeserializeJson(jsonRequirementsObj);
		}
		result.levelDifficultyCategory = LevelDifficultyCategory.None;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("levelDifficultyCategory")); if(buf!=string.Empty) { result.levelDifficultyCategory = (LevelDifficultyCategory) Enum.Parse(typeof(LevelDifficultyCategory), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		{
			var temp = (float)source.GetNumber("dynamicDifficultyBonus");
			if(!float.IsNaN(temp))
				result.dynamicDifficultyBonus = temp;
		}
		{
			var temp = (float)source.GetNumber("dynamicDifficultyFailInterval");
			if(!float.IsNaN(temp))
				result.dynamicDifficultyFailInterval = temp;
		}
		return result;
	}

	public override string Serialize() {
		return SerializeJson().ToString();
	}

	/// <summary>
	/// Ints, floats and lists are written only when non-zero or non-null, and generateNormalCandies
	/// only when true. Enum fields are always written as their encoded names. Null list entries
	/// become JSON nulls, so list positions are kept.
	/// </summary>
	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(numberOfColumns != 0) {
			result.Add("numberOfColumns", (long)numberOfColumns);
		}
		if(numberOfRows != 0) {
			result.Add("numberOfRows", (long)numberOfRows);
		}
		if(numberOfColours != 0) {
			result.Add("numberOfColours", (long)numberOfColours);
		}
		if(MaxColumnCount != 0) {
			result.Add("MaxColumnCount", (long)MaxColumnCount);
		}
		if(ChocolateSpawnDelay != 0) {
			result.Add("ChocolateSpawnDelay", (double)ChocolateSpawnDelay);
		}
		if(rows != null) {
			JSONArray jsonRows = new JSONArray();
			foreach(var jsonRowsItem in rows) {
				if (jsonRowsItem != null) {
					jsonRows.Add(jsonRowsItem.SerializeJson());
				} else {
					jsonRows.Add(new JSONValue((JsonObject)null));
				}
			}
			result.Add("rows", jsonRows);
		}
        // Written unconditionally, so a None value still produces a key that DeserializeJson
        // parses back to None.
        result.Add("follow", Utils.EncodeNonAsciiCharacters(follow.ToString()));
		if(generateNormalCandies) {
			result.Add("generateNormalCandies", generateNormalCandies);
		}
		if(offsetX != 0) {
			result.Add("offsetX", (long)offsetX);
		}
		if(offsetY != 0) {
			result.Add("offsetY", (long)offsetY);
		}
		if(secondStarKoef != 0) {
			result.Add("secondStarKoef", (double)secondStarKoef);
		}
		if(thirdStarKoef != 0) {
			result.Add("thirdStarKoef", (double)thirdStarKoef);
		}
		if(fourthStarKoef != 0) {
			result.Add("fourthStarKoef", (double)fourthStarKoef);
		}
		if(TargetCandies != null) {
			JSONArray jsonTargetCandies = new JSONArray();
			foreach(var jsonTargetCandiesItem in TargetCandies) {
				if (jsonTargetCandiesItem != null) {
					jsonTargetCandies.Add(jsonTargetCandiesItem.SerializeJson());
				} else {
					jsonTargetCandies.Add(new JSONValue((JsonObject)null));
				}
			}
			result.Add("TargetCandies", jsonTargetCandies);
		}
		if(ItemGenerator != null) {
			JSONArray jsonItemGenerator = new JSONArray();
			foreach(var jsonItemGeneratorItem in ItemGenerator) {
				if (jsonItemGeneratorItem != null) {
					jsonItemGenerator.Add(jsonItemGeneratorItem.SerializeJson());
				} else {
					jsonItemGenerator.Add(new JSONValue((JsonObject)null));
				}
			}
			result.Add("ItemGenerator", jsonItemGenerator);
		}
		if(tutorial != null) {
			JSONArray jsonTutorial = new JSONArray();
			foreach(var jsonTutorialItem in tutorial) {
				if (jsonTutorialItem != null) {
					jsonTutorial.Add(jsonTutorialItem.SerializeJson());
				} else {
					jsonTutorial.Add(new JSONValue((JsonObject)null));
				}
			}
			result.Add("tutorial", jsonTutorial);
		}
		if(tutorialRandomSeed != 0) {
			result.Add("tutorialRandomSeed", (long)tutorialRandomSeed);
		}
		if(IndexTotal != 0) {
			result.Add("IndexTotal", (long)IndexTotal);
		}
        result.Add("Campaign", Utils.EncodeNonAsciiCharacters(Campaign.ToString()));
        result.Add("CampaignOriginal", Utils.EncodeNonAsciiCharacters(CampaignOriginal.ToString()));
		if(Index != 0) {
			result.Add("Index", (long)Index);
		}
		if(IndexOriginal != 0) {
			result.Add("IndexOriginal", (long)IndexOriginal);
		}
		if(TargetScore != 0) {
			result.Add("TargetScore", (long)TargetScore);
		}
		if(author != null) {
			result.Add("author", author);
		}
		if(authorEmail != null) {
			result.Add("authorEmail", authorEmail);
		}
		if(id != null) {
			result.Add("id", id);
		}
		if(description != null) {
			result.Add("description", description);
		}
        result.Add("WinCondition", Utils.EncodeNonAsciiCharacters(WinCondition.ToString()));
		if(MoveLimit != 0) {
			result.Add("MoveLimit", (long)MoveLimit);
		}
		if(TimeLimit != 0) {
			result.Add("TimeLimit", (long)TimeLimit);
		}
		if(version != 0) {
			result.Add("version", (long)version);
		}
		if(patchVersion != 0) {
			result.Add("patchVersion", (long)patchVersion);
		}
		if(IntroScene != null) {
			result.Add("IntroScene", IntroScene);
		}
		if(requirements != null) {
			result.Add("requirements", requirements.SerializeJson());
		}
        result.Add("levelDifficultyCategory", Utils.EncodeNonAsciiCharacters(levelDifficultyCategory.ToString()));
		if(dynamicDifficultyBonus != 0) {
			result.Add("dynamicDifficultyBonus", (double)dynamicDifficultyBonus);
		}
		if(dynamicDifficultyFailInterval != 0) {
			result.Add("dynamicDifficultyFailInterval", (double)dynamicDifficultyFailInterval);
		}
		return result;
	}

	/// <summary>
	/// Larger of the two board sides; a board with 9 columns and 7 rows gives 9.
	/// </summary>
	public int MaxSize {
		get { return numberOfColumns > numberOfRows ? numberOfColumns : numberOfRows; }
	}

	public bool IsChocolateTimer {
		get { return ChocolateSpawnDelay > 0f; }
	}

	//PUBLIC
	public CellConfig GetCell(int column, int row) {
		// The offsets shift board coordinates into the rows list. With offsetX 3 and offsetY 0,
		// column 2 row 1 reads rows[1].cells[5]. Indexes outside either list throw.
		return rows[row + offsetY].cells[column + offsetX];
	}
	
	//MANUAL
	public string GetItemCountDescription(ItemCount item) {
		int targetCount = item.Count;
		// A negative count means the target is every cell whose starting item and colour fit the
		// item. It is recounted over the board through GetCell. For example, with Count -1 on a
		// 2x2 board where three cells fit, targetCount becomes 3.
		if (targetCount < 0)
		{
			targetCount = 0;
			for (int x = 0; x < numberOfColumns; x++)
			{
				for (int y = 0; y < numberOfRows; y++)
				{
					CellConfig cell = GetCell(x, y);
					if (CandyHelper.Fit(item, cell.startItem, cell.startColor))
					{
						targetCount++;
					}
				}
			}
		}
		// Normal items use a unit key that includes the colour, so each colour has its own
		// wording. None uses a plain localized name without count-dependent units. Every other
		// kind uses a key without the colour.
		switch (item.ItemKind)
		{
			case ItemKind.None: {
				string sprite = "[" + GameLogic.GetSprite(item.ItemKind, item.Color) + "]";
				return targetCount + " " + sprite + " " + Localization.Get("ItemKind" + item.ItemKind);
			}
			case ItemKind.Normal: {
				string sprite = "[" + GameLogic.GetSprite(item.ItemKind, item.Color) + "]";
				return targetCount + " " + sprite + " " + LanguageUtils.GetUnits(targetCount, "ItemKind" + item.ItemKind + item.Color);
			}
			default: {
				string sprite = "[" + GameLogic.GetSprite(item.ItemKind, item.Color) + "]";
				return targetCount + " " + sprite + " " + LanguageUtils.GetUnits(targetCount, "ItemKind" + item.ItemKind);
			}
		}
	}

	/// <summary>
	/// The localization key is "WinCondition" plus the condition name plus any limit suffixes,
	/// always TimeLimit before MoveLimit. Scores with MoveLimit 20 and no time limit gives
	/// WinConditionScoresMoveLimit. The localized format receives items as {0}, TargetScore as {1},
	/// time as {2} and moves as {3}.
	/// </summary>
	public override string GetFullTargetText() {
		string result = string.Empty;
		string itemsTarget = string.Empty;
		string limits = string.Empty;
		if (this.TimeLimit > 0)
		{
			limits += "TimeLimit";
		}
		if (this.MoveLimit > 0)
		{
			limits += "MoveLimit";
		}
		string goalText = "WinCondition" + WinCondition + limits;
		string targetItems = string.Empty;
		switch (WinCondition)
		{
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			// For these item-based conditions TargetCandies must be non-null, because it is
			// iterated directly.
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems:
			{
				foreach (var itemCount in TargetCandies)
				{
					targetItems += "\n" + GetItemCountDescription(itemCount);
				}
				// Each description starts with a newline, so the block is wrapped in line breaks.
				// Trim at the end removes the breaks that land at the string's edges.
				targetItems += "\n";
				break;
			}
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}

		string time = string.Empty;
		if (TimeLimit > 0)
		{
			time = LanguageUtils.ToFullStringTime(TimeLimit);
		}
		string move = string.Empty;
		if (MoveLimit > 0)
		{
			move = LanguageUtils.GetUnits(MoveLimit, "Moves", "{0} {1}");
		}
		// Localization.Get runs before formatting, so the localized text decides which of the four
		// arguments appear and in what order.
		result = string.Format(Localization.Get(goalText), targetItems, TargetScore, time, move);
		return result.Trim();
	}

	//MANUAL
	public override string GetShortTargetText() {
		string result = string.Empty;
		string goalText = "WinCondition" + this.WinCondition + "Short";
		string targetItems = string.Empty;
		switch (WinCondition) {
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems: {
				foreach (var itemCount in TargetCandies) {
					targetItems += "\n" + GetItemCountDescription(itemCount);
				}
				targetItems += "\n";
				break;
			}
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}
		result = string.Format(Localization.Get(goalText), targetItems, TargetScore);

		return result.Trim();
	}
	
	//MANUAL
	public override string GetLostTargetText(LostCondition lostCondition) {
		string result = string.Empty;
		string goalText = "WinCondition" + WinCondition + "Failed";
		string targetItems = string.Empty;
		switch (WinCondition) {
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems: {
				foreach (var itemCount in TargetCandies) {
					targetItems += "\n" + GetItemCountDescription(itemCount);
				}
				targetItems += "\n";
				break;
			}
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}
		result = string.Format(Localization.Get(goalText), targetItems, TargetScore);
		switch (lostCondition) {
			case LostCondition.TimeOut:
				result = Localization.Get("TimeOut") + "\n" + result;
				break;
			case LostCondition.MovesOut:
				result = Localization.Get("MovesOut") + "\n" + result;
				break;
			case LostCondition.ManualLost:
				result = Localization.Get("ManualLost") + "\n" + result;
				break;
		}
		return result.Trim();
	}

	//MANUAL
	//Для проверки при загрузке на сервер.
	public string Check() {
		if (rows == null)
		{
			return transform.name + ": RowStructures = null";
		}

		if (rows.Count < 1)
		{
			return transform.name + ": RowStructures empty";
		}

		if (rows[0].cells.Count < numberOfColumns)
		{
			return transform.name + ": columnStructures.Count < numberOfColumns";
		}

		if (rows.Count < numberOfRows)
		{
			return transform.name + ": columnStructures[0].cells.Count < numberOfRows";
		}

		return null;
	}
	
	/// <summary>
	/// The new row gets the current row count, which is its position in the list, and
	/// numberOfColumns. numberOfRows is incremented with it so Check and the board loops agree with
	/// the list.
	/// </summary>
	public void AddRow() {
		Row newRow = new Row(rows.Count, numberOfColumns);
		rows.Add(newRow);
		numberOfRows++;
	}

	/// <summary>
	/// Does nothing unless both the list and the counter are positive, so the counter never goes
	/// below zero. Removal is always from the end.
	/// </summary>
	public void RemoveRow() {
		if (rows.Count > 0 && numberOfRows > 0) {
			rows.RemoveAt(rows.Count - 1);
			numberOfRows--;
		}
	}
    
	public override int GetScene() {
		return 2;
	}
	
	/// <summary>
	/// The result is the concatenation of every cell's serialized form in row order, one per line,
	/// not a fixed-length digest. Two configs give the same string only when all their cells
	/// serialize identically in the same order.
	/// </summary>
	public override string GetStructureHash() {
		StringBuilder hash = new StringBuilder();
		foreach (var rowStructure in rows) {
			foreach (var cell in rowStructure.cells) {
				Utils.AppendLine(hash, cell.Serialize());
			}
		}
		
		return hash.ToString();
	}
}
