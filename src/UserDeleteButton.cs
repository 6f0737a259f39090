/*
 * Makes a 16-pixel close-icon label for one user that swaps its image on hover and, when clicked,
 * asks the owning Form1 to delete that user by id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareLio
{
    internal class UserDeleteButton : Label
    {
        private Form1 m_parent = null;

        public UserDeleteButton(string id, Form1 parent)
        {
            m_parent = parent;
            Name = "del" + id;
            // Tag keeps the id so the click handler can pass it to deleteUserOne.
            Tag = id;
            BackgroundImage = Properties.Resources.icon_close_16;
            BackgroundImageLayout = ImageLayout.Stretch;
            FlatStyle = FlatStyle.Flat;
            Location = new Point(4, 6);
            Size = new Size(16, 16);
            Text = "";
            MouseHover += new EventHandler(btnDeleteUser_Hover);
            MouseLeave += new EventHandler(btnDeleteUser_HoverEnd);
            Click += new EventHandler(btnDeleteUser_Click);
        }

        public void btnDeleteUser_Hover(object sender, EventArgs e)
        {
            // Hover draws Image over the unchanged BackgroundImage; leaving sets Image back to the
            // normal icon rather than clearing it.
            Image = Properties.Resources.icon_close_16_hover;
            BackColor = SystemColors.GradientInactiveCaption;
        }

        public void btnDeleteUser_HoverEnd(object sender, EventArgs e)
        {
            Image = Properties.Resources.icon_close_16;
            BackColor = SystemColors.GradientInactiveCaption;
        }

        public void btnDeleteUser_Click(object sender, EventArgs e)
        {
            m_parent.deleteUserOne((string)this.Tag);
        }

    }

}
