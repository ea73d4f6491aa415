/*
 * Wraps one report window held in static state. Setting the window loads a report template from a
 * Reporting folder under the application startup path and makes it the default, and the other
 * members forward to the window or do nothing when none is set. A static flag keeps the two bitmap
 * generation calls from starting while another one is in progress. The flag is reset in a finally
 * block even when generation throws.
 */
using PCDLRN;
using System;
using System.Windows.Forms;

using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net;
using Net.DalbeTor.WAI.SystemFramework;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
	public static class PCDMISReportHandler
	{
		static ReportWindow m_ReportWindow;
		/// <summary>
		/// While true, both bitmap generation methods return without doing anything.
		/// </summary>
		static bool m_bGeneratingStatusImage = false;

		public static void SetReportWindow(ReportWindow i_ReportWindow)
		{
			CallStack.Add();

			m_ReportWindow = i_ReportWindow;
			// The template load also runs for a null window, in which case SetActiveReportTemplate
			// does nothing.
			SetActiveReportTemplate(System.Windows.Forms.Application.StartupPath + "\\Reporting\\StandardReport.rtp");
		}

		public static int Visible
		{
			get 
			{
				if (m_ReportWindow == null)
					return 0;
				// Visibility is an int here, and it reads 0 when no window is set.
				return m_ReportWindow.Visible;
			}

			set
			{
				if (m_ReportWindow != null)
				{
					m_ReportWindow.Visible = value;
				}
			}
		}

		public static void RefreshReport()
		{
			CallStack.Add();

			if (m_ReportWindow != null)
				m_ReportWindow.RefreshReport();
		}

		public static void PrintReport()
		{
			CallStack.Add();
			if (m_ReportWindow != null)
				m_ReportWindow.PrintReport();
		}

		public static void GenerateStatusReportBitmapId(string i_sFilename, string i_sTemplate, string i_sStartID, string i_sEndID)
		{
			CallStack.Add();
			if (m_ReportWindow != null && m_bGeneratingStatusImage == false)
			{
				m_bGeneratingStatusImage = true;
				try
				{
					m_ReportWindow.GenerateStatusReportBitmapId(i_sFilename, i_sTemplate, i_sStartID, i_sEndID);
				}
				catch(Exception ex)
				{
					AppLog.Write("Automation call PCDMISReportHandler::GenerateStatusReportBitmapId() fails. Error" + ex.Message);
					throw ex;
				}
				finally
				{
					// Reset in finally so a failed generation does not block every later call.
					m_bGeneratingStatusImage = false;
				}
			}
		}

		public static void GenerateStatusReportBitmap(string i_sFilename, string i_sTemplate, Command i_StartCommand, Command i_EndCommand)
		{
			CallStack.Add();
			if (m_ReportWindow != null && m_bGeneratingStatusImage == false)
			{
				m_bGeneratingStatusImage = true;
				try
				{
					m_ReportWindow.GenerateStatusReportBitmap(i_sFilename, i_sTemplate, i_StartCommand, i_EndCommand);
				}
				finally
				{
					m_bGeneratingStatusImage = false;
				}
			}
		}

		public static void SetActiveReportTemplate(string i_sTemplate)
		{
			CallStack.Add();
			if (m_ReportWindow != null)
			{
				m_ReportWindow.LoadReportTemplate(i_sTemplate);
				// The template is loaded first, then made the default.
				m_ReportWindow.SetCurrentAsDefaultReport();
			}
		}
	}
}
