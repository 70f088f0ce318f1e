using System;

/// <summary>
/// 시간 세팅값 관련 함수
/// </summary>
public class TimeMng : Singleton<TimeMng>
{
	public readonly int[] disStartTimes = new int[] { 10, 13, 15, 17, 19 };
	public readonly int[] disTimeIntervals = new int[] { 1, 2, 3 };
	public readonly float[] disPercents = new float[] { 0.1f, 0.2f, 0.15f };
	public readonly TimeSpan ticketTimeInterval = new TimeSpan(0, 10, 0);
	public readonly TimeSpan findInterval = new TimeSpan(2, 0, 0);
	public readonly TimeSpan findGiveupInterval = new TimeSpan(1, 30, 0);

    public readonly int ticketLimit = 10;

	private TimeInfo timeInfo;
	public TimeInfo Value { get { return timeInfo; } }

	/// <summary>
	/// 게임 시간 관련 정보를 시리얼라이즈된 파일로부터 읽어옴
	/// </summary>
	public void Load()
	{
		timeInfo = SaveLoadMng.LoadTimeInfo();

		// 최초 설정
		if (timeInfo == null)
		{
			// On first run, the ticket time is set through ChangeTicketTime. The new TimeInfo is
			// not written until Save is called.
			timeInfo = new TimeInfo();

            Singleton<TimeMng>.Instance.Value.ChangeTicketTime();
        }
	}

	/// <summary>
	/// 실시간으로 게임 시간 정보를 시리얼라이즈하여 파일 저장
	/// </summary>
	public void Save()
	{
		SaveLoadMng.SaveTimeInfo(Value);
	}
}
