/*
 * Records tracking data: two attribution strings, a set of event records, the first boot time, and
 * lists of stage start, stage clear and hint-use records keyed by day. Instance restores it from a
 * Memento read through PlayerPrefsSerializer, and Save writes a new Memento. List changes persist
 * only when Save is called, though SaveFirstBootTimeIfNotExist saves by itself. Day numbers come
 * from GetDayCountFromFirstBoot, so the boot time should be stored before records are added.
 * Setters report changes through the observable returned by OnPropertyChangeAsObservable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UniRx;

[Serializable]
public class MetricsPersistanceInfo
{
	private static MetricsPersistanceInfo instance;
	private static readonly  string SerializerSaveKey = "MetricsPersistanceInfo.Singleton";
	/// <summary>
	/// Emits the name of a property whose setter stored a new value. It is handed out only as an
	/// IObservable.
	/// </summary>
	private readonly ISubject<string> OnPropertyChange = new Subject<string>();

	private string appsFlyerMediaSource;
	private string appsFlyerStatus;
	private List<AppsFlyerEvent> recordSet = new List<AppsFlyerEvent>();
	/// <summary>
	/// -1 means no first boot time has been stored yet. SaveFirstBootTimeIfNotExist tests for a
	/// negative value.
	/// </summary>
	private double fitstBootUnixTimeSec = -1;
	private List<StageTrackingRecord> stageStartRecordList = new List<StageTrackingRecord>();
	private List<StageTrackingRecord> stageClearRecordList = new List<StageTrackingRecord>();
	private List<StageTrackingRecord> useHintRecordList = new List<StageTrackingRecord>();

	private MetricsPersistanceInfo(){
	}

	public static MetricsPersistanceInfo Instance
	{
		get
		{
			// If nothing is stored, memento is null and the call on it throws. That exception is
			// caught and the finally block creates an empty instance, so Instance is never null.
			if ( instance == null )
			{
				try
				{
					Memento memento = PlayerPrefsSerializer.GetData<Memento>( SerializerSaveKey );
					instance = memento.RestoreFromMement();
				}
				catch ( Exception )
				{
					// nop
				}
				finally
				{
					if ( instance == null )
					{
						instance = new MetricsPersistanceInfo();
					}
				}
			}
			return instance;
		}
	}

	public double FitstBootUnixTimeSec
	{
		get{ return fitstBootUnixTimeSec; }
	}

	public string AppsFlyerMediaSource
	{
		get { return appsFlyerMediaSource; }
		set {
			// Equal values return early, so subscribers hear only about real changes.
			if (this.appsFlyerMediaSource == value)
			{
				return;
			}
			this.appsFlyerMediaSource = value;
			OnPropertyChange.OnNext("AppsFlyerMediaSource");
		}
	}
	public string AppsFlyerStatus
	{
		get { return appsFlyerStatus; }
		set {
			if (this.appsFlyerStatus == value)
			{
				return;
			}
			this.appsFlyerStatus = value;
			OnPropertyChange.OnNext("AppsFlyerStatus");
		}
	}

	/// <summary>
	/// The Memento holds the same list references as this object, not copies.
	/// </summary>
	public void Save(){
		Memento memento = Memento.CreateMement( this );
		PlayerPrefsSerializer.SetData<Memento>( SerializerSaveKey , memento );
	}

	/// <summary>
	/// レコードがすでに存在するか
	/// </summary>
	/// <returns><c>true</c>, if the record exists, <c>false</c> otherwise.</returns>
	/// <param name="appsFlyerEvent">Apps flyer event.</param>
	public bool ExistRecord( AppsFlyerEvent appsFlyerEvent )
	{
		// Duplicate detection relies on Equals as defined by AppsFlyerEvent.
		return recordSet.Any ( element => element.Equals( appsFlyerEvent ) );
	}

	/// <summary>
	/// レコードを追加する
	/// </summary>
	/// <param name="appsFlyerEvent">Apps flyer event.</param>
	public void AddRecord( AppsFlyerEvent appsFlyerEvent )
	{
		if ( ExistRecord( appsFlyerEvent ) )
		{
			return;
		}
		recordSet.Add ( appsFlyerEvent );
	}

	/// <summary>
	/// Runs only while the stored time is negative, so the first call fixes the boot time and saves
	/// at once. Later calls do nothing.
	/// </summary>
	public void SaveFirstBootTimeIfNotExist( DateTime utcNow )
	{
		if ( FitstBootUnixTimeSec < 0 )
		{
			fitstBootUnixTimeSec = utcNow.ToUnixTimeSec();
			Save( );
		}
	}

	/// <summary>
	/// Each record is stamped with a day index from GetDayCountFromFirstBoot rather than the raw
	/// time. The clear and hint records below work the same way.
	/// </summary>
	public void AddStageStartRecord( DateTime utcNow, int world , int level , int stage )
	{
		int dayCountFromBoot = GetDayCountFromFirstBoot( utcNow );
		stageStartRecordList.Add( new StageTrackingRecord( dayCountFromBoot , world , level , stage ) );
	}

	public void AddStageClearRecord( DateTime utcNow, int world , int level , int stage )
	{
		int dayCountFromBoot = GetDayCountFromFirstBoot( utcNow );
		stageClearRecordList.Add( new StageTrackingRecord( dayCountFromBoot , world , level , stage ) );
	}

	public void AddUseHintRecord( DateTime utcNow, int world , int level , int stage )
	{
		int dayCountFromBoot = GetDayCountFromFirstBoot( utcNow );
		useHintRecordList.Add( new StageTrackingRecord( dayCountFromBoot , world , level , stage ) );
	}

	/// <summary>
	/// Counts records whose Day equals the given index. An empty list returns 0 before the LINQ
	/// Count runs.
	/// </summary>
	public int StageStartCountOfDay( int dayCountFromBoot)
	{
		if ( stageStartRecordList.Count == 0 )
		{
			return 0;
		}
		return stageStartRecordList.Count( record => record.Day == dayCountFromBoot );
	}

	public int StageClearCountOfDay( int dayCountFromBoot)
	{
		if ( stageClearRecordList.Count == 0 )
		{
			return 0;
		}
		return stageClearRecordList.Count( record => record.Day == dayCountFromBoot );
	}

	public int UseHintCountOfDay(int dayCountFromBoot)
	{
		if ( useHintRecordList.Count == 0 )
		{
			return 0;
		}
		return useHintRecordList.Count ( record => record.Day == dayCountFromBoot );
	}

	/// <summary>
	/// Whole days since first boot, truncated. Example: boot at 1,000 s and now at 173,800 s gives
	/// 172,800 / 86,400 = 2. A now earlier than the boot time gives 0.
	/// </summary>
	public int GetDayCountFromFirstBoot(DateTime utcNow)
	{
		double diffNowAndBoot =  utcNow.ToUnixTimeSec() - FitstBootUnixTimeSec;
		if ( diffNowAndBoot < 0 )
		{
			return 0;
		}
		return (int)(diffNowAndBoot/(60*60*24));
	}



	/// <summary>
	/// Keeps only records whose Day is at least dayCountFromBoot, building new lists. Example: with
	/// 3, records from days 0 to 2 are dropped and days 3 and later stay.
	/// </summary>
	public void DeletePreviousDayRecord(int dayCountFromBoot)
	{
		stageStartRecordList = stageStartRecordList.Where( record => dayCountFromBoot <= record.Day).ToList();
		stageClearRecordList = stageClearRecordList.Where( record => dayCountFromBoot <= record.Day).ToList();
		useHintRecordList    = useHintRecordList.Where( record => dayCountFromBoot <= record.Day ).ToList();
	}

	public IObservable<string> OnPropertyChangeAsObservable()
	{
		return this.OnPropertyChange;
	}
		
	/// <summary>
	/// Organic status gives the Organic constant and NonOrganic gives the media source. Any other
	/// status, including null, gives an empty string.
	/// </summary>
	public string ConversionValue()
	{
		if ( AppsFlyerStatus == AppsFlyerStatusConst.Organic )
		{
			return AppsFlyerStatusConst.Organic;
		}
		else if ( AppsFlyerStatus == AppsFlyerStatusConst.NonOrganic)
		{
			return AppsFlyerMediaSource;
		}
		return string.Empty;
	}

	public override string ToString ()
	{
		return string.Format ("AppsFlyerMediaSource: {0}, AppsFlyerStatus: {1}", AppsFlyerMediaSource, AppsFlyerStatus);
	}
	[Conditional("UNITY_EDITOR")]
	public void DeleteSaveData(){
		//移植的処理のため旧保存ロジックをそのまま
		UnityEngine.PlayerPrefs.DeleteKey ( SerializerSaveKey );
	}
	[Conditional("UNITY_EDITOR")]
	public void ClearInstance()
	{
		//テスト用
		MetricsPersistanceInfo.instance = null;
	}

	/// <summary>
	/// Moves the stored boot time back by 86,400 seconds, so every day index computed afterwards is
	/// one larger. The change is not stored until Save runs.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	public void AddBootDayCount()
	{
		var timespanDay = new TimeSpan( 1,0,0,0 );
		fitstBootUnixTimeSec -= timespanDay.TotalSeconds;
	}

	/// <summary>
	/// Serializable snapshot of the stored fields. CreateMement and RestoreFromMement copy them
	/// field by field, and the OnPropertyChange subject is left out.
	/// </summary>
	[Serializable]
	public class Memento
	{
		public string appsFlyerMediaSource;
		public string appsFlyerStatus;
		public List<AppsFlyerEvent> recordSet;
		public double fitstBootUnixTimeSec;
		public List<StageTrackingRecord> stageStartRecordList;
		public List<StageTrackingRecord> stageClearRecordList;
		public List<StageTrackingRecord> useHintRecordList;

		public static Memento CreateMement( MetricsPersistanceInfo info )
		{
			Memento memento      = new Memento();
			memento.appsFlyerMediaSource = info.appsFlyerMediaSource;
			memento.appsFlyerStatus      = info.appsFlyerStatus;
			memento.recordSet            = info.recordSet;
			memento.fitstBootUnixTimeSec = info.fitstBootUnixTimeSec;
			memento.stageStartRecordList = info.stageStartRecordList;
			memento.stageClearRecordList = info.stageClearRecordList;
			memento.useHintRecordList    = info.useHintRecordList;
			return memento;
		}

		/// <summary>
		/// Builds the object through the private constructor, so it gets a fresh subject. The lists
		/// are the Memento's own references.
		/// </summary>
		public MetricsPersistanceInfo RestoreFromMement()
		{
			var info = new MetricsPersistanceInfo();
			info.appsFlyerMediaSource = this.appsFlyerMediaSource;
			info.appsFlyerStatus      = this.appsFlyerStatus;
			info.fitstBootUnixTimeSec = this.fitstBootUnixTimeSec;
			info.recordSet            = this.recordSet;
			info.stageStartRecordList = this.stageStartRecordList;
			info.stageClearRecordList = this.stageClearRecordList;
			info.useHintRecordList    = this.useHintRecordList;
			return info;
		}
	}

	/// <summary>
	/// ステージ計測用レコード
	/// </summary>
	[Serializable]
	public class StageTrackingRecord
	{
		/// <summary>
		/// The fields d, w, l and s hold the day, world, level and stage passed to the constructor,
		/// and they are read-only through the properties.
		/// </summary>
		[UnityEngine.SerializeField]
		private int    d;
		[UnityEngine.SerializeField]
		private int    w;
		[UnityEngine.SerializeField]
		private int    l;
		[UnityEngine.SerializeField]
		private int    s;

		public StageTrackingRecord( int day, int world , int level , int stage )
		{
			d = day;
			w = world;
			l = level;
			s = stage;
		}
		/// <summary>
		/// 起動開始からの経過日時
		/// </summary>
		/// <value>The day.</value>
		public int Day
		{
			get{ return d; }
		}
		/// <summary>
		/// ステージ所属するワールド
		/// </summary>
		/// <value>The world.</value>
		public int World
		{
			get{ return w; }
		}
		/// <summary>
		/// ステージ所属するレベル
		/// </summary>
		/// <value>The level.</value>
		public int Level
		{
			get{ return l; }
		}
		/// <summary>
		/// ステージ所属するステージ番号
		/// </summary>
		/// <value>The stage.</value>
		public int Stage
		{
			get{ return s; }
		}
	}
}
