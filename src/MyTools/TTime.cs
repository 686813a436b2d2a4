using System;

namespace MyTools
{
	/// <summary>
	/// Zeitmesser: merkt sich den Zeitpunkt von Start()
	/// </summary>
	public class TTime
	{
		private DateTime start=DateTime.Now;

		public void Start()
		{
			start=DateTime.Now;
		}

		/// <summary>
		/// sind seit dem letzten Start() mindestens sec Sekunden vergangen?
		/// </summary>
		public bool TimeOutSEC(UInt64 sec)
		{
			return (DateTime.Now-start).TotalSeconds>=sec;
		}
	}
}
