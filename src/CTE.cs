/*
 * Holds shared constant types for ads, in-app purchases, cash updates, ownership, stored
 * preferences and Facebook users as enums and plain data structs nested in one class. No member
 * holds state or does work except FACEBOOK_USER.IsValid, so the nested types are reached through
 * CTE and an instance is never needed.
 */
using UnityEngine;




public class CTE // CONSTANTS //
{
        public CTE ()
        {
        }


	public enum ADVERTISE_CODE
	{
		VIDEO_REWARD_OK,
		VIDEO_REWARD_ABORT,
		BANNER_DISPLAY,
		BANNER_CLICK,
	}

	public enum ADVERTISE_LIST
	{
		/// <summary>
		/// NULL is value 0, so a default or zeroed ADVERTISE_LIST reads as NULL rather than as a
		/// real ad slot.
		/// </summary>
		NULL,
		BANNER_STARTAPP,
		BANNER_ADMOB,
		BANNER_REVMOB,
		VIDEO_UNITYADS,
		VIDEO_STARTAPP,
		VIDEO_VUNGLE,
		INTER_AAA,
		INTER_BBB,
	}

	public enum ADVERTISE_SERVICE
	{
		STARTAPP,
		ADMOB,
		REVMOB,
		VUNGLE,
		UNITYADS,
	}

	/// <summary>
	/// A default instance has all three strings null.
	/// </summary>
	public struct APP_INFO_STRUCT
	{
		public string   descr;
		public string   url_site;
		public string   url_icon;
	}

	public enum CASH_CODE
	{
		THIS_APP_UPDATE_OK,
		THIS_APP_UPDATE_ERROR,
		ALL_APPS_UPDATE_OK,
		ALL_APPS_UPDATE_ERROR,
	}

	/// <summary>
	/// A default instance has a null app_id and an amount of 0.
	/// </summary>
	public struct CASH_INFO_STRUCT
	{
		public string   app_id;
		public int      amount;
	}

	public enum InAPP_CODE
	{
		INFO_RECEIVED,
		PURCHASE_OK,
		PURCHASE_CONSUMED,
		PURCHASE_DENIED,
		PURCHASE_ERROR,
		CB_STORE_REDEEM,
	}

	public enum OWN_TYPE
	{
		LEVEL,
		SKIN,
		INVENTORY,
		ATTRIBUTE,
	}

	public enum PPref
	{
		/// <summary>
		/// The Int_ and Str_ prefixes name the kind of value each key is meant for. The enum itself
		/// does not enforce that pairing, and appending members is the only change that keeps
		/// earlier numeric values.
		/// </summary>
		Int_MsgInx, // PlayerPrefs //////////////////////////
		Str_DeviceID,
		Str_AppName,
		Str_Version,
		Str_OS,
		Str_Country,
		Str_Language,
		Str_Hardware,
		Str_Age,
		Str_Gender,
		Str_DebugID,
		Str_GameSocialID,
		Str_GameSocialName,
		Str_GameSocialUnder,
		Str_FaceName,
		Str_FaceID,
		Int_Cash,
		Str_OwnedSkin,
		Str_OwnedLevel,
		Str_OwnedInventory,
		Str_OwnedAttribute,
		Str_StoreCoins,
		Str_PushID,
		Str_PushMsgID,
		Str_PushMsgType,
		Str_PushMsgWait,
		Str_PushMsgText,
		Str_PushMsgInxRX,
		Str_PushMsgInxTX,
		Int_BuyNoBanner,
		Int_BuySave,
		Int_BuyCashTier1,
		Int_BuyCashTier2,
		Int_BuyCashTier3,
		Int_BuyCashTier4,
		Int_BuyCashTier5,
		Int_BuyCashTier6,
		Int_BuyPlayer,
		Int_BuyMap,
		Int_Buy,
		Int_BuyERROR,
		Int_Share,
		Int_EveryplayRec,
		Int_EveryplayShare,
		Int_TimeGameTot,
		Int_TimeGameMax,
		Int_Awake,
		Int_Play,
		Int_Stage,
		Int_Promo,
		Int_Rate,
		Int_BnrLoad,
		Int_BnrLoad_AdMob,
		Int_BnrLoad_StartApp,
		Int_BnrLoad_RevMob,
		Int_BnrClick,
		Int_VideoShow,
		Int_VideoError,
		Int_VideoDone,
		Int_VideoClick,
		Int_VideoShow_StartApp,
		Int_VideoShow_UnityAds,
		Int_VideoShow_Vungle,
		Int_VideoShow_AdMob,
		Int_VideoShow_RevMob,
		Int_VideoDone_StartApp,
		Int_VideoDone_UnityAds,
		Int_VideoDone_Vungle,
		Int_VideoDone_AdMob,
		Int_VideoDone_RevMob,
		Int_VideoAbort_StartApp,
		Int_VideoAbort_UnityAds,
		Int_VideoAbort_Vungle,
		Int_VideoAbort_AdMob,
		Int_VideoAbort_RevMob,
	}

	/// <summary>
	/// A default FACEBOOK_USER has a null ID, so IsValid is false until ID is set.
	/// </summary>
	public struct FACEBOOK_USER
	{
		public string   ID;
		public string   FullName;
		public string   PictureURL;
		public int      Score;

		// =========================================
		// DATA
		public bool IsValid
		{
			// Both a null and an empty ID count as invalid; Score and the other fields are not
			// checked.
			get{return !string.IsNullOrEmpty(ID);}
		}
		// =========================================
	}

	public struct STORE_DETAILS
	{
		public string   descr;
		public string   currency;
		public string   price;
	}
}
