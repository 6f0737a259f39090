/*
 * Keeps the drive panels in display order and stacks them vertically inside the form's scroll
 * panel, each row being the drive panel height plus a 1-pixel gap. Adding places the new panel
 * below the last one and raises the scroll panel's maximum height. Removing shifts later panels
 * up, disposes the removed one, and resets the form's drive view once the list is empty. setWidth
 * widens the scroll panel and every panel together.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace DrareLio
{
	class DrivePanels
	{
		private List<DrivePanel> m_list = new List<DrivePanel>();

		public int panel1_top = 0;
		public int panel1_left = 0;
		public static int closeBtn_width		= 29;
		public static int start_loc				= 30;

		private Form1 m_parent					= null;
		private GroupBox m_parentGroupBox		= null;
		private Panel m_scrollPanel				= null;

		public DrivePanels(Form1 form)
		{
			m_parent				= form;
			m_parentGroupBox		= m_parent.getGroupBox1();
			m_scrollPanel			= m_parent.getDriveScrollPanel();

			Point panel1Point		= new System.Drawing.Point(start_loc, 0);

			panel1_top				= panel1Point.Y;
			// Works out to a left edge of 30 − 29 = 1 and a top of 0.
			panel1_left				= panel1Point.X - closeBtn_width;
		}

		public void add(DrivePanel panel)
		{
			int cnt = m_list.Count;
			m_list.Add(panel);

			// Count is read before Add, so with height 20 the first panel sits at y = 0 and the
			// third (cnt = 2) at y = 42.
			panel.Location			= new System.Drawing.Point(panel1_left, panel1_top + (panel.getHeight() + 1) * cnt);
			panel.Size				= new System.Drawing.Size(m_parent.getTitleView().Width + closeBtn_width, m_parent.getDrivePanelHeight());

			m_scrollPanel.MaximumSize = new System.Drawing.Size(m_scrollPanel.MaximumSize.Width, getMaxHeight());
			// The maximum is raised in every case, but the actual height grows with the content
			// only while isUserListMaxSize() is false.
			if (!m_parent.isUserListMaxSize())
			{
				m_scrollPanel.Height = getMaxHeight();
			}
			m_scrollPanel.Controls.Add(panel);

			m_parentGroupBox.Refresh();
		}

		public void remove(string driveId)
		{
			int index = -1;
			for (int idx = 0; idx < m_list.Count; idx++)
			{
				DrivePanel panel = m_list[idx];
				if (panel.Tag != null && panel.Tag.Equals(driveId))
				{
					index = idx;
					break;
				}
			}

			// Each panel after the removed one moves up by one row (height + 1) before the
			// removal.
			for (int i = index + 1; i < m_list.Count; i++)
			{
				DrivePanel panel	= m_list[i];
				int loc				= panel.Top;
				panel.Location		= new System.Drawing.Point(panel1_left, loc - (panel.getHeight() + 1));
			}

			if (index >= 0)
			{
				DrivePanel panel = m_list[index];
				m_list.RemoveAt(index);
				panel.Dispose();
			}

			int maxHeight			= getMaxHeight();
			if (m_scrollPanel.Height > getMaxHeight())
			{
				m_scrollPanel.Height = maxHeight;
			}

			// An empty list hands control back to the form through initDriveView(true).
			if (m_list.Count == 0)
			{
				m_parent.initDriveView(true);
			}
		}

		public void clear()
		{
			for (int idx = 0; idx < m_list.Count; idx++)
			{
				DrivePanel panel = m_list.ElementAt(idx);
				panel.Dispose();
			}

			m_list.Clear();
			// A height of 1 matches what getMaxHeight returns for an empty list.
			m_scrollPanel.Height = 1;
		}

		public int Size()
		{
			return m_list.Count;
		}

		public DrivePanel get(int index)
		{
			if (m_list.Count > index)
			{
				return m_list[index];
			}
			return null;
		}

		public void setWidth(int w)
		{
			int totalWidth = w + m_parent.getScrollBarWidth() + start_loc;
			m_scrollPanel.MaximumSize = new System.Drawing.Size(totalWidth, System.Math.Max(m_scrollPanel.Height, m_scrollPanel.MaximumSize.Height));
			m_scrollPanel.Width = totalWidth;

			foreach (DrivePanel panel in m_list)
			{
				panel.setWidth(w);
			}
		}

		public int getMaxHeight()
		{ 
			// Three panels of height 20 give 3 × 21 = 63, and an empty list gives 1, not 0.
			return (this.Size() == 0) ? 1 : this.Size() * (m_parent.getDrivePanelHeight() + 1);
		}

		public int getDefaultMaxHeight()
		{
			return (m_parent.getDrivePanelHeight() + 1) * 3;
		}
	}
}
