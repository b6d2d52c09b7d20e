namespace Apex.CF
{
	/// <summary>
	/// Provides a better sleep function that continually calls DoEvents while waiting. This prevents
	/// the window message processing thread from being hung on the app during sleeping periods.
	/// </summary>
	public class WindowThreadSleep
	{
		private static int CurLevel = 0;
		private static int LastLevel = 0;
		static public void Sleep( int millisecondsTimeOut )
		{
			CurLevel++;
			int Start = System.Environment.TickCount;
			do
			{
				LastLevel = CurLevel;
				System.Windows.Forms.Application.DoEvents();
				if( LastLevel == CurLevel )
				{
					System.Threading.Thread.Sleep( System.Math.Min( millisecondsTimeOut, 10 ) );
				}
			}
			while( System.Environment.TickCount - Start < millisecondsTimeOut );
			CurLevel--;
		}
	}
}
