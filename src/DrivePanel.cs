/*
 * Builds one row of the drive list: a panel with a close label at the left and a ListView showing
 * the drive name followed by any folder names. Both constructors copy the folder list, choose an
 * icon index through SelectDrive, then hand off to initDrivePanel, which sizes everything from the
 * parent form's title view and drive panel height. The drive id is stored in the panel's Tag,
 * which DrivePanels.remove matches on. It is also stored in the close label's Tag, and the label's
 * click goes to the parent form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareLio
{
	class DrivePanel : Panel
	{
		public static int TREETYPE_TEAM = 1;
		public static int TREETYPE_SHAREDRIVE = 2;

		/// <summary>
		/// The list view starts at this width plus 5, so x = 29, which equals
		/// DrivePanels.closeBtn_width.
		/// </summary>
		private int DELETE_BUTTON_WIDTH = 24;
		private Label m_deleteButton	= null;
		private ListView m_listView		= null;

		private Form1 m_parent			= null;
		private GroupBox m_parentGroupBox = null;

		public int m_width				= 0;
		public int m_height				= 0;
		public System.Drawing.Font m_font = null;

		private bool m_isV7				= false;

		private string m_driveId		= null;
		private List<string> m_folderList = null;

		public DrivePanel(Form1 parent, DriveInfo drive, List<string> folderList)
		{
			m_driveId = drive.driveId;

			// The list is copied, so later changes to the caller's list do not change what
			// getFolderList returns; a null list stays null.
			if(folderList != null)
			{
				m_folderList = new List<string>();
				m_folderList.AddRange(folderList);
			}

			// m_isV7 is left false here, so initListView passes false to
			// SelectDrive.initDriveListTree even though the icon comes from the V7 lookup.
			int imageIndex = SelectDrive.getDriveImageIndexV7(parent.getAccount(), drive.driveId, drive.parentId);

			initDrivePanel(parent, drive.driveId, drive.driveName, folderList, imageIndex);
		}

		public DrivePanel(Form1 parent, string driveName, string driveId, List<string> folderList, bool isV7)
		{
			m_driveId = driveId;
			if(folderList != null)
			{
				m_folderList = new List<string>();
				m_folderList.AddRange(folderList);
			}

			m_isV7 = isV7;

			int imageIndex = SelectDrive.DRIVE_IMAGEINDEX_DRIVE;

			if (m_isV7)
			{
				imageIndex = SelectDrive.getDriveImageIndexV7(parent.getAccount(), driveId, "-1");
			}

			initDrivePanel(parent, driveId, driveName, folderList, imageIndex);
		}

		private void initDrivePanel(Form1 parent, string driveId, string driveName, List<string> folderList, int imageIndex)
		{
			m_parent		= parent;
			m_parentGroupBox= m_parent.getGroupBox1();

			// Width, height and font must be read before initListView, which copies them onto the
			// list view.
			System.Windows.Forms.Control controlFont = m_parent.getTitleView();
			m_height = m_parent.getDrivePanelHeight();
			m_width = controlFont.Width;
			m_font = controlFont.Font;

			this.Tag		= driveId;
			m_listView		= new ListView();
			m_listView.Name = "listView_" + driveId;
			m_listView.Tag	= driveId;
			initListView();

			// Row 0 is always the drive itself, and folder rows follow in the order given.
			m_listView.Items.Add(new ListViewItem(driveName, imageIndex));

			if (folderList != null && folderList.Count > 0)
			{
				foreach (string folderName in folderList)
				{
					ListViewItem lvi = m_listView.Items.Add(new ListViewItem(folderName, SelectDrive.DRIVE_IMAGEINDEX_NONE));
					lvi.BackColor = System.Drawing.Color.FromArgb(MsgUtil.FOLDER_ARGB_VALUE);
				}

				// Column widths are fitted to content only when folder rows were added.
				m_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			}

			this.Controls.Add(m_listView);

			addDeleteButton(driveId);
		}

		private void addDeleteButton(string driveId)
		{

			m_deleteButton = new Label();
			m_deleteButton.Name				= "btnDelDrive_" + driveId;
			m_deleteButton.Tag				= driveId;
			m_deleteButton.BackgroundImageLayout = ImageLayout.Center;
			m_deleteButton.FlatStyle		= FlatStyle.Flat;
			m_deleteButton.Image			= Properties.Resources.icon_close;
			m_deleteButton.Location			= new System.Drawing.Point(3, 1);
			m_deleteButton.Name				= "btnRemoveDrive1";
			m_deleteButton.Size				= new System.Drawing.Size(DELETE_BUTTON_WIDTH, DELETE_BUTTON_WIDTH);
			m_deleteButton.MouseHover		+= new System.EventHandler(btnRemoveDrive_Hover);
			m_deleteButton.MouseLeave		+= new System.EventHandler(btnRemoveDrive_HoverEnd);
			m_deleteButton.Click			+= new System.EventHandler(m_parent.btnRemoveDrive_Click);

			this.Controls.Add(m_deleteButton);
		}

		public void btnRemoveDrive_Hover(object sender, EventArgs e)
		{
			// Both hover handlers reset BackColor to the system control color, and only the image
			// differs between hover and leave.
			m_deleteButton.Image		= Properties.Resources.icon_close_hover; 
			m_deleteButton.BackColor	= System.Drawing.SystemColors.Control;
		}

		public void btnRemoveDrive_HoverEnd(object sender, EventArgs e)
		{
			m_deleteButton.Image = Properties.Resources.icon_close;
			m_deleteButton.BackColor = System.Drawing.SystemColors.Control;
		}

		private void initListView()
		{
			m_listView.BackColor			= System.Drawing.SystemColors.Window;
			m_listView.BorderStyle			= System.Windows.Forms.BorderStyle.None;
			m_listView.Location				= new System.Drawing.Point(DELETE_BUTTON_WIDTH + 5, 0);
			m_listView.Name					= "listView1";
			m_listView.Width					= m_width;
			m_listView.Height					= m_height;
			m_listView.Font					= m_font;
			m_listView.Margin				= m_parent.getPanel2().Margin;
			m_listView.Padding				= m_parent.getPanel2().Padding;
			m_listView.UseCompatibleStateImageBehavior = false;

			SelectDrive.initDriveListTree(m_listView, m_isV7);
		}

		public ListView getListView()
		{
			return m_listView;
		}

		public Label getRemoveButton()
		{
			return m_deleteButton;
		}

		public void setButtonVisibility(bool b)
		{
			m_deleteButton.Visible = b;
		}

		public int getHeight()
		{
			return m_height;
		}

		public int getWidth()
		{
			return m_width;
		}

		public void setWidth(int w)
		{
			// The panel keeps room for the close label: w = 300 gives a 329-wide panel and a
			// 300-wide list view.
			this.Width				= w + DrivePanels.closeBtn_width;
			m_listView.Width		= w;
			m_width					= w;
		}

		public void setHighlight()
		{
			m_listView.BackColor = System.Drawing.Color.LightYellow;
		}

		public string getDriveId()
		{
			return m_driveId;
		}

		public List<string> getFolderList()
		{
			return m_folderList;
		}
	}
}
