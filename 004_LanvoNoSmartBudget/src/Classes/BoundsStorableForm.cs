using System;
using System.Drawing;
using System.Windows.Forms;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Форма, положение и размер которой запоминаются в настройках программы.
	/// </summary>
	public class BoundsStorableForm : Form
	{
		private string BoundsKey( string key )
		{
			return String.IsNullOrEmpty( key ) ? GetType().FullName : GetType().FullName + "#" + key;
		}

		public void LoadBounds()
		{
			LoadBounds( null );
		}

		/// <summary>
		/// Восстанавливает положение и размер окна (key - для окон одного класса с разным
		/// содержимым). Окно, которое не попадает ни на один экран, остается на месте.
		/// </summary>
		public void LoadBounds( string key )
		{
			Rectangle bounds;
			bool maximized;
			if(!SmartClientSettings.GetFormBounds( BoundsKey( key ), out bounds, out maximized ))
				return;
			if(bounds.Width <= 0 || bounds.Height <= 0)
				return;
			if(!IsMdiChild && MdiParent == null)
			{
				bool visible = false;
				foreach(Screen screen in Screen.AllScreens)
					if(screen.WorkingArea.IntersectsWith( bounds ))
						visible = true;
				if(!visible)
					return;
			}
			StartPosition = FormStartPosition.Manual;
			if(FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow)
				Bounds = bounds;
			else
				Location = bounds.Location;
			if(maximized && MaximizeBox)
				WindowState = FormWindowState.Maximized;
		}

		public void SaveBounds()
		{
			SaveBounds( null );
		}

		/// <summary>
		/// Запоминает положение и размер окна (в обычном состоянии) в настройках.
		/// </summary>
		public void SaveBounds( string key )
		{
			if(WindowState == FormWindowState.Minimized)
				return;
			Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			SmartClientSettings.SetFormBounds( BoundsKey( key ), bounds, WindowState == FormWindowState.Maximized );
		}
	}
}
