/*
 * Declares the sink that receives finished log text at four severities, plus combinable level
 * flags for choosing which severities pass.
 */
using System;

namespace Obravel.Logger
{
    public interface ILog
    {
        void LogDebug(String text);
        void Log(String text);
        void LogWarning(String text);
        void LogError(String text);
    }

	[Flags]
	public enum LogLevel
	{
		None = 0x00,
		Debug = 0x01,
		Info = 0x02,
		Warn = 0x04,
		Error = 0x08,
		WarnError = Warn | Error,
		InfoWarnError = Info | Warn | Error,
		All = Debug | Info | Warn | Error,
	}
}
