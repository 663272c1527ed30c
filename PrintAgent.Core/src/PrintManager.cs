using System;
using System.Collections.Generic;
using System.Linq;
using PrintAgent.Core.Helpers;
using PrintAgent.Models;

namespace PrintAgent.Core
{
	/// <summary>
	/// Prints the agent's pending jobs through CUPS and marks them printed on the server.
	/// </summary>
	public class PrintManager
	{
		/// <summary>
		/// Runs one at a time, so a job that overlapping runs both read prints once.
		/// </summary>
		private static readonly object sync = new object ();

		public void PrintQueued ()
		{
			lock (sync)
			{
				foreach (var job in Settings.Proxy.Get_PendingPrintJobs ())
				{
					try
					{
						var printer = Settings.Agent.Printers?.FirstOrDefault (p => p.Id == job.PrinterId) ?? Settings.Printer;
						PrinterHelper.Run ("lp", Arguments (job, printer.PrinterPath), job.FileBinary);
						Settings.Proxy.Post_PrintJobPrinted (job.Id);
						Settings.WriteEvent (string.Format ("Printed {0} on {1}", job.ConsignmentNumber, printer.PrinterPath));
					}
					catch (Exception ex)
					{
						TraceWriter.Write (new Exception (string.Format ("Failed to print job {0}", job.Id), ex));
						Settings.WriteEvent (string.Format ("Failed to print {0}: {1}", job.ConsignmentNumber, ex.Message));
					}
				}
			}
		}

		/// <summary>
		/// EPL and ZPL go to the printer raw; other types are documents turned by
		/// orientation-requested: 3 portrait, 4 landscape, 6 and 5 the same rotated.
		/// </summary>
		private static List<string> Arguments (PrintQueue job, string printerPath)
		{
			var arguments = new List<string> { "-d", printerPath, "-o" };
			switch (job.LabelType)
			{
			case PrintAgentPrinter.LabelTypeEnum.EPL_LP2844:
			case PrintAgentPrinter.LabelTypeEnum.EPL_INTERMEC:
			case PrintAgentPrinter.LabelTypeEnum.ZPL_GK420D:
				arguments.Add ("raw");
				break;
			default:
				var portrait = job.Orientation == PrintAgentPrinter.OrientationEnum.Potrait;
				arguments.Add ("orientation-requested=" + (job.Rotate ? (portrait ? 6 : 5) : (portrait ? 3 : 4)));
				break;
			}
			return arguments;
		}
	}
}
