/*
 * Drives an indeterminate progress indicator in a status bar. StartProgress labels and shows the
 * first progress-style panel and starts a 100 ms WinForms timer. The timer's ticks advance the
 * bar, and when a check callback is supplied and returns false they hide it through ShowProgress.
 * Calls made on another thread while the bar exists are re-posted to the status bar's thread with
 * BeginInvoke, so panel updates happen there. The applied wait-cursor state is remembered so the
 * form's UseWaitCursor is switched only when it changes.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Индикатор выполнения в панели состояния формы: панель со стилем Progress показывается,
	/// пока идет загрузка, и бежит по таймеру. Если задана функция проверки занятости, индикатор
	/// сам скрывается, когда она вернет false.
	/// </summary>
	public class StatusBarManager
	{
		/// <summary>
		/// Polled on every timer tick; returning false ends the progress display.
		/// </summary>
		public delegate bool checkDelegate();

		private const int TimerInterval = 100;

		private readonly UltraStatusBar m_statusBar;
		private readonly checkDelegate m_check;
		private readonly Timer m_timer;
		private bool m_showProgress;
		/// <summary>
		/// Last cursor state applied to the form; it stays unchanged when no form is found, so a
		/// later call retries.
		/// </summary>
		private bool m_waitCursor;

		public StatusBarManager( UltraStatusBar statusBar )
			: this( statusBar, null )
		{
		}

		public StatusBarManager( UltraStatusBar statusBar, checkDelegate check )
		{
			m_statusBar = statusBar;
			m_check = check;
			m_timer = new Timer();
			m_timer.Interval = TimerInterval;
			m_timer.Tick += Timer_Tick;
			// The progress panel starts hidden until StartProgress or ShowProgress = true shows
			// it.
			UltraStatusPanel panel = ProgressPanel;
			if(panel != null)
				panel.Visible = false;
		}

		private bool IsAlive
		{
			get { return m_statusBar != null && !m_statusBar.IsDisposed; }
		}

		private UltraStatusPanel ProgressPanel
		{
			get
			{
				if(m_statusBar == null)
					return null;
				// The first panel with a progress style wins; TextPanel below takes the first
				// panel of any other style.
				foreach(UltraStatusPanel panel in m_statusBar.Panels)
					if(panel.Style == PanelStyle.Progress || panel.Style == PanelStyle.ProgressBar)
						return panel;
				return null;
			}
		}

		private UltraStatusPanel TextPanel
		{
			get
			{
				if(m_statusBar == null)
					return null;
				foreach(UltraStatusPanel panel in m_statusBar.Panels)
					if(panel.Style != PanelStyle.Progress && panel.Style != PanelStyle.ProgressBar)
						return panel;
				return null;
			}
		}

		/// <summary>
		/// Показан ли индикатор выполнения.
		/// </summary>
		public bool ShowProgress
		{
			get { return m_showProgress; }
			set
			{
				// Posts the same assignment asynchronously to the control's thread, where the
				// setter runs again with InvokeRequired false.
				if(IsAlive && m_statusBar.InvokeRequired)
				{
					m_statusBar.BeginInvoke( new MethodInvoker( delegate { ShowProgress = value; } ) );
					return;
				}
				m_showProgress = value;
				if(!value)
				{
					// Stopping the timer and dropping the wait cursor come before the alive check,
					// so they still happen after the status bar is disposed.
					m_timer.Stop();
					SetWaitCursor( false );
				}
				if(!IsAlive)
					return;
				UltraStatusPanel panel = ProgressPanel;
				if(panel == null)
					return;
				if(!value)
					panel.ProgressBarInfo.Value = 0;
				panel.Visible = value;
			}
		}

		public void StartProgress( string message, bool showMessage )
		{
			StartProgress( message, showMessage, false );
		}

		/// <summary>
		/// Запускает индикатор с подписью message. showMessage - вывести текст и в текстовую
		/// панель, waitCursor - курсор ожидания на форме, пока индикатор показан.
		/// </summary>
		public void StartProgress( string message, bool showMessage, bool waitCursor )
		{
			if(IsAlive && m_statusBar.InvokeRequired)
			{
				m_statusBar.BeginInvoke( new MethodInvoker( delegate { StartProgress( message, showMessage, waitCursor ); } ) );
				return;
			}
			if(!IsAlive)
				return;
			// Set directly rather than through ShowProgress, because the panel is shown below
			// together with its new label.
			m_showProgress = true;
			UltraStatusPanel panel = ProgressPanel;
			if(panel != null)
			{
				panel.ProgressBarInfo.Label = message;
				panel.ToolTipText = message;
				panel.ProgressBarInfo.Value = 0;
				panel.Visible = true;
			}
			if(showMessage)
			{
				UltraStatusPanel textPanel = TextPanel;
				if(textPanel != null)
					textPanel.Text = message;
			}
			SetWaitCursor( waitCursor );
			m_timer.Start();
		}

		private void SetWaitCursor( bool wait )
		{
			if(!IsAlive || m_waitCursor == wait)
				return;
			Form form = m_statusBar.FindForm();
			if(form == null)
				return;
			m_waitCursor = wait;
			form.UseWaitCursor = wait;
		}

		private void Timer_Tick( object sender, EventArgs e )
		{
			if(!IsAlive)
			{
				m_timer.Stop();
				return;
			}
			if(m_check != null && !m_check())
			{
				ShowProgress = false;
				return;
			}
			UltraStatusPanel panel = ProgressPanel;
			if(panel == null)
				return;
			// A non-positive Maximum is treated as 100. Example: Maximum 100 gives step 2, so the
			// bar shows 0, 2, …, 100, then (100 + 2) % 101 = 1 and the cycle repeats; Maximum 30
			// gives step 1.
			int max = panel.ProgressBarInfo.Maximum > 0 ? panel.ProgressBarInfo.Maximum : 100;
			int step = Math.Max( max / 50, 1 );
			panel.ProgressBarInfo.Value = (panel.ProgressBarInfo.Value + step) % (max + 1);
		}
	}
}
