/*
 * Holds the user's app rating choice and when it was recorded.
 */
using System;

namespace MiteDex.Helper
{
	public class RatePreference
	{
		public string AppRating { get; set; }
		public DateTime DateTime { get; set; }
	}
}
