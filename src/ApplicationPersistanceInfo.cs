/*
 * Keeps app-wide settings and history in one lazily loaded object stored under a fixed key through
 * PlayerPrefsSerializer. Instance loads it on first access. If loading fails or yields null, it
 * creates a fresh object instead. Callers change properties or add history entries and then call
 * Save to write the object back, passing true to also flush storage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
public class ApplicationPersistanceInfo
{
	//singleton
	private static ApplicationPersistanceInfo instance;
	//saveKeys
	private static readonly string SaveKey = "ApplicationPersistanceInfo.Singleton";

	private string installVersion;

	[System.NonSerialized]
	private bool isNewInstallUser = false;
	[UnityEngine.SerializeField]
	private List<string>  updateInfoHistory = new List<string>();
	[UnityEngine.SerializeField]
	private bool soundEnable = true;
	[UnityEngine.SerializeField]
	private bool feedbackEnable = true;
	[UnityEngine.SerializeField]
	private bool storeReviewDone = false;
	 
	[UnityEngine.SerializeField]
	private List<TutorialType> tutorialHistory = new List<TutorialType>();

	/// <summary>
	/// On first access, a load exception is swallowed and the finally block replaces a null result
	/// with a new object that has isNewInstallUser set, so Instance never returns null.
	/// </summary>
	public static ApplicationPersistanceInfo Instance
	{
		get
		{
			if ( ApplicationPersistanceInfo.instance != null )
			{
				return ApplicationPersistanceInfo.instance;
			}
			try
			{
				ApplicationPersistanceInfo.instance = PlayerPrefsSerializer.GetData<ApplicationPersistanceInfo>(ApplicationPersistanceInfo.SaveKey);
			}
			catch (Exception )
			{
			}
			finally
			{
				if ( ApplicationPersistanceInfo.instance == null )
				{
					ApplicationPersistanceInfo.instance = new ApplicationPersistanceInfo();
					ApplicationPersistanceInfo.instance.isNewInstallUser = true;
				}
			}
			return ApplicationPersistanceInfo.instance;
		}
	}

	public event Action OnStoreReviewDoneChange;
	public bool SoundEnable{
		get{ return soundEnable; }
		set{ soundEnable = value;}
	}

	public bool FeedbackEnable{
		get{ return feedbackEnable; }
		set{ feedbackEnable = value; }
	}
	/// <summary>
	/// The setter raises OnStoreReviewDoneChange on every assignment, even when the value is
	/// unchanged.
	/// </summary>
	public bool StoreReviewDone
	{
		get{ return storeReviewDone; }
		set
		{ 
			storeReviewDone = value;
			if( OnStoreReviewDoneChange != null )
			{
				OnStoreReviewDoneChange();
			}
		}
	}
	public List<string>             UpdateInfoHistory
	{
		get{ return updateInfoHistory; }
	}
	/// <summary>
	/// Caches the first UpdateInfoHistory entry on the first read that finds one. With no history
	/// it returns an empty string and caches nothing, so a later entry is still picked up.
	/// </summary>
	public string                   InstallVersion
	{
		get{ 
			if ( !string.IsNullOrEmpty ( installVersion ))
			{
				return installVersion;
			}
			if (UpdateInfoHistory.Count > 0)
			{
				installVersion = UpdateInfoHistory[0];
				return installVersion;
			}
			else {
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Writes the static instance, not necessarily this object. The PlayerPrefsSerializer.Save call
	/// runs only when withApply is true.
	/// </summary>
	public void Save( bool withApply = false )
	{
		PlayerPrefsSerializer.SetData( ApplicationPersistanceInfo.SaveKey , ApplicationPersistanceInfo.instance );
		if ( withApply )
		{
			PlayerPrefsSerializer.Save();
		}
	}
	/// <summary>
	/// Duplicates are ignored, so each history string appears at most once and the first string
	/// added stays first for InstallVersion.
	/// </summary>
	public void AddUpdateHitory( string history )
	{
		if ( HasUpdateHistory ( history ) )
		{
			return;
		}
		UpdateInfoHistory.Add ( history );
	}
	public bool HasUpdateHistory(string history)
	{
		return UpdateInfoHistory.Contains ( history );
	}

	public bool HasTutorialHistory( TutorialType type )
	{
		return tutorialHistory.Contains ( type );
	}

	public void AddTutorialHistory( TutorialType type )
	{
		if ( HasTutorialHistory ( type ) )
		{
			return;
		}
		tutorialHistory.Add ( type );
	}

	/// <summary>
	/// Calls to this method and to ClearInstance are compiled away unless UNITY_EDITOR is defined.
	/// After clearing, the next Instance access reloads from storage.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	public void DeleteSaveData(){
		UnityEngine.PlayerPrefs.DeleteKey( ApplicationPersistanceInfo.SaveKey );
	}

	[Conditional("UNITY_EDITOR")]
	public void ClearInstance()
	{
		ApplicationPersistanceInfo.instance = null;
	}
}
