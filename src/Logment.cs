/*
 * Builds analytics records from the current save and UI state and sends them, one field at a time,
 * to a Java logging class on Android. Each set method opens a record with initLogT for its type,
 * calls one setter per field, and finishes with sendLogT using the same type. On other platforms
 * the set methods do nothing. Awake runs Initialize, which creates the Java class handle that
 * every send uses.
 */
using UnityEngine;

/// <summary>
/// Plain data filled in by callers; setDeathLog forwards every field.
/// </summary>
public class DeathLog {
	public int score;
	public int distance;
	public int capterLevel;
	public int reviveCnt;
	public string itemConsume;
	public int diamond;
	public int result;
	public string itemHave;
	public int achieveStar;
	public int coinGet;
	public int capterTime;
	public int hard; 
	public string heroProperty;
}

public class ConsumeLog {

	public int itemID;
	public int capterLevel;
	public int capterMaxLevel;
	public int ConsumeCardNum;
	public int consumeDiamond;
	public string consumeItem;
	public int uiPos;

	public ConsumeLog() {
	}

	/// <summary>
	/// Reads game state at construction time. It needs a non-empty UiMgr.self.UiPos, whose last
	/// entry is read, and a valid curPlayerI.
	/// </summary>
	public ConsumeLog(int consumeCardNum,int ConsumeNum,int ConsumeType,int ConsumeItemId,int ConsumeItemLevel) {

        // A negative savePetI counts as pet level 0 instead of indexing savePetLevels.
        var petLevel = Data.self.savePetI < 0 ? 0 : Data.self.savePetLevels[Data.self.savePetI];

		itemID = ConsumeItemId;
		// While the game panel is inactive the chapter is logged as -9999. Otherwise the
		// zero-based curChapterI is made one-based, so index 2 logs 3.
		capterLevel = !UiMgr.self.gamePanel.gameObject.activeSelf ? -9999 : Data.self.curChapterI + 1;
		capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
		ConsumeCardNum = consumeCardNum;
		consumeDiamond = ConsumeNum;
		// Joins the fields with underscores. Type 4, item 12, level 3, pet level 0 and player
		// level 7 give 4_12_3_0_7_1.
		consumeItem = ConsumeType + "_" + ConsumeItemId + "_" + ConsumeItemLevel + "_" + petLevel + "_" + Data.self.savePlayers[Data.self.curPlayerI].level.ToString()+ "_1";
		// Logs the most recent entry of UiPos as an int.
		uiPos = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count-1];
	}
}

public class ChargeLog{

	public float chargeCnt;
	public int sdkId;
	public int capterLevel;
	public int capterMaxLevel;
	public string consumeItem;
	public int uiPos;

	public ChargeLog() {
	}

	/// <summary>
	/// Price, item and level are read from ReadData.self.DicData by SdkId, so that key must exist.
	/// </summary>
	public ChargeLog(int SdkId) {

        var petLevel = Data.self.savePetI < 0 ? 0 : Data.self.savePetLevels[Data.self.savePetI];

		chargeCnt = ReadData.self.DicData[SdkId].Price;
		sdkId = SdkId;
		capterLevel = !UiMgr.self.gamePanel.gameObject.activeSelf ? -9999 :Data.self.curChapterI + 1;
		capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
		// Uses the same layout as ConsumeLog.consumeItem, with 1 fixed as the type.
		consumeItem ="1" + "_" + ReadData.self.DicData[SdkId].ItemId + "_" + ReadData.self.DicData[SdkId].level + "_" + petLevel + "_" + Data.self.savePlayers[Data.self.curPlayerI].level.ToString()+ "_1";
		uiPos = (int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count-1];
	}
}

public class PageLog {
	public int type;
	public string OriPage;
	public string GoalPage;
	public string remark;
}


public class Logment : MonoBehaviour {

	public static Logment self;

	/// <summary>
	/// These values are the type ids passed to initLogT and sendLogT. Four is skipped, so
	/// OUTPUT_TYPE is 5 and the next members follow from there.
	/// </summary>
	public enum LogParam {
		DEATH_TYPE=1,
		CONSUME_TYPE,
		CHARGE_TYPE,
		OUTPUT_TYPE=5,
		SNAP_TYPE,
		CLICK_TYPE,
		PAGE_TYPE
	}

	/// <summary>
	/// Only assigned on Android; every send method checks the platform before touching it.
	/// </summary>
	AndroidJavaClass mJavaClass;


	void Awake() {
		self = this;

		self.Initialize ();
	}

	public void Initialize(){

		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass = new AndroidJavaClass ("com.joymeng.gamecenter.sdk.offline.api.LogAPI");
			using (AndroidJavaClass jcPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			}
		}
	}

	public void setDeathLog(DeathLog deathlog){

		if (Application.platform == RuntimePlatform.Android) {
			// initLogT has to come before the setters, and sendLogT must come last with the same
			// type id.
			mJavaClass.CallStatic("initLogT",(int)LogParam.DEATH_TYPE);
			mJavaClass.CallStatic("setDeathScore",deathlog.score);
			mJavaClass.CallStatic("setDeathDistance",deathlog.distance);
			// Setter names are those of the Java side: capterLevel goes to setDeathRoadName and,
			// below, hard goes to setDeathPath.
			mJavaClass.CallStatic("setDeathRoadName",deathlog.capterLevel);
			mJavaClass.CallStatic("setDeathRevieveCount",deathlog.reviveCnt);
			mJavaClass.CallStatic("setDeathItemCosts",deathlog.itemConsume);
			mJavaClass.CallStatic("setDeathDiamondNum",deathlog.diamond);
			mJavaClass.CallStatic("setDeathResult",deathlog.result);
			mJavaClass.CallStatic("setDeathItems",deathlog.itemHave);
			mJavaClass.CallStatic("setDeathGameStar",deathlog.achieveStar);
			mJavaClass.CallStatic("setDeathCoinCollection",deathlog.coinGet);
			mJavaClass.CallStatic("setDeathGameTime",deathlog.capterTime);
			mJavaClass.CallStatic("setDeathPath",deathlog.hard);
			mJavaClass.CallStatic("setDeathHeroId",deathlog.heroProperty);
			mJavaClass.CallStatic("sendLogT",(int)LogParam.DEATH_TYPE,"");
		}
	}

	public void setConsumeLog(ConsumeLog consumelog){

		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic("initLogT",(int)LogParam.CONSUME_TYPE);
			mJavaClass.CallStatic("setConsumeItemId",consumelog.itemID);
			// The chapter level is sent through setConsumeDistance.
			mJavaClass.CallStatic("setConsumeDistance",consumelog.capterLevel);
			mJavaClass.CallStatic("setConsumeMaxLevel",consumelog.capterMaxLevel);
			mJavaClass.CallStatic("setConsumeCardNum",consumelog.ConsumeCardNum);
			mJavaClass.CallStatic("setConsumeDiamondNum",consumelog.consumeDiamond);
			mJavaClass.CallStatic("setConsumeHeroId",consumelog.consumeItem);
			mJavaClass.CallStatic("setConsumePath",consumelog.uiPos);
			mJavaClass.CallStatic("sendLogT",(int)LogParam.CONSUME_TYPE,"");

		}
	}

	public void setCharge(ChargeLog chargelog){

		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic("initLogT",(int)LogParam.CHARGE_TYPE);
			// chargeCnt is a float price, passed as such to the Java setter.
			mJavaClass.CallStatic("setChargeMoney",chargelog.chargeCnt);
			mJavaClass.CallStatic("setChargeId",chargelog.sdkId);
			mJavaClass.CallStatic("setChargeLevel",chargelog.capterLevel);
			mJavaClass.CallStatic("setChargeMaxLevel",chargelog.capterMaxLevel);
			mJavaClass.CallStatic("setChargeHeroId",chargelog.consumeItem);
			mJavaClass.CallStatic("setChargePath",chargelog.uiPos);
			mJavaClass.CallStatic("sendLogT",(int)LogParam.CHARGE_TYPE,"");

		}
	}

	public void setPageGoto(PageLog pageLog){

		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic("initLogT",(int)LogParam.PAGE_TYPE);
			mJavaClass.CallStatic("setPageType",pageLog.type);
			mJavaClass.CallStatic("setPageFrom",pageLog.OriPage);
			mJavaClass.CallStatic("setPageTo",pageLog.GoalPage);
			mJavaClass.CallStatic("setPageRemark",pageLog.remark);
			mJavaClass.CallStatic("sendLogT",(int)LogParam.PAGE_TYPE,"");
		}
	}


	
}
