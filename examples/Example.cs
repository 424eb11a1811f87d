/*
 * Writes args[1] at every level to the log at args[0], then prints the resulting settings.
 */
#:project ../src/LogPrint/LogDebug
using LogDebug;
Log.SetLogPath(args[0]);
Log.t(args[1]); Log.v(args[1]); Log.d(args[1]); Log.i(args[1]); Log.w(args[1]); Log.e(args[1]);
Log.e(args[1], new InvalidOperationException("example"));
Console.WriteLine($"{Log.GetLogPath()} level {Log.GetLogLevel()} max {Log.GetMaxFileSize()} total {Log.GetMaxTotalFileSize()}");
