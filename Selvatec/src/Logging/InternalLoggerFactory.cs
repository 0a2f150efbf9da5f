namespace Selvatec.Logging
{
	using log4net;

	/// <summary>
	/// Exposes one shared log4net logger so callers need not name their own.
	/// </summary>
	internal class InternalLoggerFactory
	{
		/// <summary>
		/// Default generic logger.
		/// </summary>
		private static readonly ILog loger = LogManager.GetLogger("loger");

		/// <summary>Gets the generic logger.</summary>
		/// <value>
		/// The logger.
		/// </value>
		public static ILog Logger => loger;
	}
}
