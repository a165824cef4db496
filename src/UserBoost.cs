using System;

public class UserBoost
{
	BoostDataModel boost;
	/// <summary>
	/// Null until the boost is purchased.
	/// </summary>
	public DateTime? startTime;

	public UserBoost(BoostDataModel boost)
	{
		this.boost = boost;
	}

	public bool IsActive
	{
		get { return startTime != null; }
	}

	public void Start()
	{
		startTime = DateTime.UtcNow;
	}

	public TimeSpan GetRemainingTime()
	{
		TimeSpan remaining = TimeSpan.FromSeconds(boost.Duration) - Elapsed;
		return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
	}

	/// <summary>
	/// Elapsed over duration: 1 or more once the boost has run out.
	/// </summary>
	public float CountdownProgress
	{
		get { return (float)(Elapsed.TotalSeconds / boost.Duration); }
	}

	TimeSpan Elapsed
	{
		get { return startTime == null ? TimeSpan.Zero : DateTime.UtcNow - startTime.Value; }
	}
}
