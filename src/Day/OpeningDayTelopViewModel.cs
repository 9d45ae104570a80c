/*
 * Holds the opening telop's date, time and time-zone texts as observables that a view reads
 * through ExposeArgs. Each stream is seeded with its start value, so a subscriber gets the current
 * text at once. SetDateTime and SetRandomDateTime push new date and time text, and only a forced
 * JST call changes the zone text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using HeavisideCreations.Sts;
using UnityEngine;
using UniRx;

namespace Fensalix.Day
{
	/// <summary>
	/// オープニングのTelop演出のViewModelのクラスです。
	/// </summary>
	internal sealed class OpeningDayTelopViewModel : IViewModel
	{
		private const string c_JstText = "(JST)";
		private const string c_DayFormat = "yyyy.MM.dd";
		private const string c_TimeFormat = "hh:mm tt";

		private static readonly CultureInfo s_TimeCultureInfo = new CultureInfo("en-US");

		/// <inheritdoc cref="IViewModel.ExposeArgs" />
		public IReadOnlyDictionary<string, object> ExposeArgs() => m_Args;

		private Dictionary<string, object> m_Args = new Dictionary<string, object>();

		private Subject<string> m_Day = new Subject<string>();
		private Subject<string> m_Time = new Subject<string>();
		private Subject<string> m_TimeZone = new Subject<string>();

		public OpeningDayTelopViewModel(DateTime startDateTime)
		{
			m_Args.Add("Day", m_Day.StartWith(startDateTime.ToString(c_DayFormat)));
			// Time is formatted with en-US so the 12-hour text keeps its AM/PM marker; for
			// example, 14:05 shows as 02:05 PM.
			m_Args.Add("Time", m_Time.StartWith(startDateTime.ToString(c_TimeFormat, s_TimeCultureInfo)));
			m_Args.Add("TimeZone", m_TimeZone.StartWith(GetTimeZoneString()));
		}

		public void SetRandomDateTime()
		{
			int year = UnityEngine.Random.Range(2020, 2100);
			int month = UnityEngine.Random.Range(1, 13);
			// Random.Range excludes its int upper bound, so month is 1 to 12 and day is 1 to 28,
			// which every month accepts.
			int day = UnityEngine.Random.Range(1, 29);
			int hour = UnityEngine.Random.Range(0, 24);
			int minute = UnityEngine.Random.Range(0, 60);

			SetDateTime(new DateTime(year, month, day, hour, minute, 0), false);
		}

		public void SetDateTime(DateTime dateTime, bool isForceJst)
		{
			m_Day.OnNext(dateTime.ToString(c_DayFormat));
			m_Time.OnNext(dateTime.ToString(c_TimeFormat, s_TimeCultureInfo));
			if (isForceJst == true) m_TimeZone.OnNext(c_JstText);
		}

		/// <summary>
		/// 定期的にタイムゾーンが更新されるわけではないので、現在更新されているタイムゾーンを取得する。
		/// </summary>
		private string GetTimeZoneString()
		{
			TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
			if (offset.Hours == 9 && offset.Minutes == 0)
			{
				return c_JstText;
			}

			// どのゾーンになるかは不定なので、毎回作る
			var textSb = new StringBuilder();
			textSb.Append("(UTC");
			// Examples: an offset of +9:00 returns (JST) above, +5:30 gives (UTC+5.5), and +5:45
			// gives (UTC+5), since only half hours are shown.
			textSb.Append(offset.Hours >= 0 ? "+" : "-");
			textSb.Append(Mathf.Abs(offset.Hours).ToString());
			if (Mathf.Abs(offset.Minutes) == 30)
			{
				textSb.Append(".5");
			}
			textSb.Append(")");
			return textSb.ToString();
		}
	}
}
