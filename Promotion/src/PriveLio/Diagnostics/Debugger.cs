using UnityEngine;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		/// <summary>
		/// Logs the message as an error when the condition is false.
		/// </summary>
		public static void Assert( bool condition, string message )
		{
			if( !condition ) Debug.LogError( message );
		}
	}
}
