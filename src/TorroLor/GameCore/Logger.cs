/*
 * Prints each warning to the console as one line, "[tag] Warning: message".
 */
using System;

namespace TorroLor.GameCore
{
	public static class Logger
	{
		#region Methods

		public static void Warning(string tag, string message)
		{
			Console.WriteLine("[" + tag + "] Warning: " + message);
		}

		#endregion
	}
}
