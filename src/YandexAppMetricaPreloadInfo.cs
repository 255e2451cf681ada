using System;
using System.Collections.Generic;

/// <summary>
/// Класс предустановленных значений, т.е. данные, которые могут быть недоступны в момент активации.
/// </summary>
[Serializable]
public struct YandexAppMetricaPreloadInfo
{
	public YandexAppMetricaPreloadInfo(string trackingId)
	{
		TrackingId = trackingId;
		// Only this constructor creates the dictionary; default(YandexAppMetricaPreloadInfo)
		// leaves AdditionalInfo null.
		AdditionalInfo = new Dictionary<string, string>();
	}

	public string TrackingId { get; private set; }

	public Dictionary<string, string> AdditionalInfo { get; private set; }
}
