/*
 * An owner-drawn tooltip that shows one or two rows, each an arrow icon followed by text: a down
 * arrow with the oldest value above an up arrow with the newest value, or only the up arrow with
 * the newest value. On Popup it raises QueryToolTipValues to fetch the strings, cancels when no
 * handler is attached or the handler cancels, and sizes the box for one or two rows. Draw then
 * uses the visual-style renderer when one exists, or plain drawing otherwise. The renderer is
 * rebuilt on every user preference change so that theme switches take effect.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace Vector.BufferNavigator
{
	internal class ViewBufferTooltip : ToolTip
	{
		/// <summary>
		/// Pixel margins from the tooltip edge and gaps between icon and text or between rows,
		/// shared by the sizing and both drawing paths.
		/// </summary>
		private const int cYBorderDistance = 4;
		private const int cXBorderDistance = 4;
		private const int cySpace = 2;
		private const int cxSpace = 4;

		private VisualStyleRenderer mTooltipRenderer;
		private int mTextPosY;
		private int mTextPosX;
		private Rectangle mBottomIconRect;
		private Rectangle mTopIconRect;
		private int mTTWidthOffset;
		private IContainer components;

		private string mOldestValue = string.Empty;
		private string mNewestValue = string.Empty;

		#region Events
		public delegate void ViewBufferToolTipEventHandler(object sender, ViewBufferToolTipEventArgs e);
		public event ViewBufferToolTipEventHandler QueryToolTipValues;
		#endregion

		public ViewBufferTooltip()
		{
			InitializeComponent();

			// Init vars

			mTTWidthOffset = Properties.Resources.ArrowDown.Width;

			mTextPosX = Properties.Resources.ArrowDown.Width + cxSpace;
			// Y of the second row, below the first icon plus the top margin and row gap; a 16 px
			// icon would give 16+4+2=22.
			mTextPosY = Properties.Resources.ArrowDown.Height + cYBorderDistance + cySpace;

			mTopIconRect = new Rectangle(new Point(cXBorderDistance, cYBorderDistance), Properties.Resources.ArrowUp.Size);
			mBottomIconRect = new Rectangle(new Point(cXBorderDistance, mTextPosY), Properties.Resources.ArrowUp.Size);

			// Init Tooltip Renderer
			InitTooltipRenderer();

			// Attachment for Windows Theme Change Event
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unregister Windows Theme Change Event
				SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
				
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// OwnerDraw must be true for the Draw event below to replace the default rendering.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoPopDelay = 5000;
			this.InitialDelay = 500;
			this.OwnerDraw = true;
			this.ReshowDelay = 10;
			this.ShowAlways = true;
			this.Draw += new DrawToolTipEventHandler(this.ViewBufferTooltip_Draw);
			this.Popup += new PopupEventHandler(this.ViewBufferTooltip_Popup);
		}

		private void ViewBufferTooltip_Popup(object sender, PopupEventArgs e)
		{
			// Query data and call re-render of the control

			if (QueryToolTipValues == null)
			{
				// data insufficient cancel
				e.Cancel = true;
				return;
			}

			// Handlers fill OldestValue and NewestValue, or set Cancel to suppress the tooltip.
			ViewBufferToolTipEventArgs eArgs = new ViewBufferToolTipEventArgs();
			QueryToolTipValues(this, eArgs);

			if (eArgs.Cancel)
			{
				e.Cancel = true;
				return;
			}
			// Stored for the later Draw event, which reads these fields rather than the event
			// args.
			mOldestValue = eArgs.OldestValue; 
			mNewestValue = eArgs.NewestValue;

			// Set size of the ToolTip Control to display ex.
			int width = e.ToolTipSize.Width + Properties.Resources.ArrowDown.Width + cxSpace + 2 * cXBorderDistance;
			// Width adds the icon column, icon-text gap and both side margins to the measured text
			// size. Height is both vertical margins plus one icon row, or two rows and the row gap
			// when an oldest value exists; 16 px icons give 8+16=24 or 8+34=42.
			int height = 2 * cYBorderDistance;

			if (string.IsNullOrEmpty(mOldestValue))
			{
				height += Properties.Resources.ArrowDown.Height;
			}
			else
			{
				height += 2 * Properties.Resources.ArrowDown.Height + cySpace;
			}

			e.ToolTipSize = new Size(width, height);
		}

		private void ViewBufferTooltip_Draw(object sender, DrawToolTipEventArgs e)
		{
			// A null renderer means visual styles were unavailable when last checked, so the plain
			// drawing path is used.
			if (mTooltipRenderer == null)
			{
				DrawTooltip(e);
			}
			else
			{
				RenderTooltip(e);
			}

		}

		private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			InitTooltipRenderer();
		}

		// c o r e   m e t h o d s


		// Window Theme: Initiate Tooltip Renderer
		private void InitTooltipRenderer()
		{
			if (mTooltipRenderer != null)
			{
				mTooltipRenderer = null;
			}

			// A renderer is created only if the application draws with visual styles, the system
			// supports them and the current theme defines the normal tooltip element; otherwise
			// mTooltipRenderer stays null.
			bool isRenderable = Application.RenderWithVisualStyles && VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Standard.Normal);

			if (isRenderable)
			{
				mTooltipRenderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
			}
			else
			{
				mTTWidthOffset += 8;
			}
		}
		private void DrawTooltip(DrawToolTipEventArgs e)
		{
			/*  Used if VisualStyles cannot be found */

			e.DrawBackground();
			e.DrawBorder();

			// The single-row case shows only the newest value with the up arrow, matching the
			// one-row height reserved in Popup.
			if (String.IsNullOrEmpty(mOldestValue))
			{
				e.Graphics.DrawImage(Properties.Resources.ArrowUp, cXBorderDistance, cYBorderDistance);
				e.Graphics.DrawString(mNewestValue, e.Font, SystemBrushes.InfoText, mTextPosX, cYBorderDistance);
			}
			else
			{
				e.Graphics.DrawImage(Properties.Resources.ArrowDown, cXBorderDistance, cYBorderDistance);
				e.Graphics.DrawImage(Properties.Resources.ArrowUp, cXBorderDistance, mTextPosY);

				e.Graphics.DrawString(mOldestValue, e.Font, SystemBrushes.InfoText, mTextPosX, cYBorderDistance);
				e.Graphics.DrawString(mNewestValue, e.Font, SystemBrushes.InfoText, mTextPosX, mTextPosY);
			}
		}
		private void RenderTooltip(DrawToolTipEventArgs e)
		{
			if(mTooltipRenderer == null)
				return;
	
			mTooltipRenderer.DrawBackground(e.Graphics, e.Bounds);

			// The theme's text metrics supply the row height used for both text rectangles.
			TextMetrics tm = mTooltipRenderer.GetTextMetrics(e.Graphics);

			// Offsets
			Rectangle	iconTopRow	 = new Rectangle(new Point(cXBorderDistance, cYBorderDistance), Properties.Resources.ArrowUp.Size);
			// Text starts after the icon plus the icon-text gap and is given the full bounds
			// width.
			Rectangle	textTopRow = new Rectangle(iconTopRow.Right + cxSpace,
										iconTopRow.Top, e.Bounds.Width, tm.Height);

			// Draw the single-row layout when the oldest value is empty
			if (String.IsNullOrEmpty(mOldestValue))
			{
				mTooltipRenderer.DrawImage(e.Graphics, iconTopRow, Properties.Resources.ArrowUp);
				mTooltipRenderer.DrawText(e.Graphics, textTopRow, mNewestValue, false, TextFormatFlags.Default);
			}
			else
			{
				// Other offsets

				Rectangle	iconBottomRow = new Rectangle(new Point(cXBorderDistance, iconTopRow.Bottom + cySpace),Properties.Resources.ArrowUp.Size);
				// The second row sits one icon height plus the row gap below the first, the same
				// offset Popup reserved.
				Rectangle	textBottomRow = new Rectangle(iconBottomRow.Right + cxSpace,iconBottomRow.Top, e.Bounds.Width, tm.Height);

				mTooltipRenderer.DrawImage(e.Graphics, iconTopRow, Properties.Resources.ArrowDown);
				mTooltipRenderer.DrawImage(e.Graphics, iconBottomRow, Properties.Resources.ArrowUp);
				mTooltipRenderer.DrawText(e.Graphics, textTopRow, mOldestValue, false, TextFormatFlags.Default);
				mTooltipRenderer.DrawText(e.Graphics, textBottomRow, mNewestValue, false, TextFormatFlags.Default);
			}
		}
		// E N D   c o r e   m e t h o d s

	}
}
