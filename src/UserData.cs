/*
 * Pairs one account's details with the WinForms controls that show it: a checkbox, name, group and
 * login labels, and a panel that wraps the name label. The constructor stores the values and
 * builds every control, naming each with a prefix plus the user id. Getters return the stored
 * values, while the current check state lives only in the checkbox. clone goes through the same
 * constructor, so a copy gets fresh controls of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareLio
{
    internal class UserData
    {
        private string _userId;
        private string _loginName;
        private string _userName;
        private string _status;
        private string _group;
        private string _role;
        private string _type;
        private string _parentId;
        private bool _hasChildren;
        private string _email;
        private string _groupTag;

        /// <summary>
        /// None of these controls is added to a form here; only labelName is put inside namePanel.
        /// </summary>
        public CheckBox chk;
        public Label labelName;
        public Label labelGroup;
        public Label labelLoginName;
        public Panel namePanel;

        public UserData(string userName, string userId, string loginName,
            string role, string group, string status, string type, string parentId, bool hasChildren, string email,
            string groupTag)
        {
            _userId = userId;
            _loginName = loginName;
            _userName = userName;
            _status = status;
            _group = group;
            _role = role;
            _type = type;
            _parentId = parentId;
            _hasChildren = hasChildren;
            _email = email;
            _groupTag = groupTag;

            chk = new CheckBox();
            chk.Name = "chk" + userId;
            chk.Text = "";
            chk.Padding = new Padding(5, 0, 0, 0);
            // A status of "1" starts the box checked, and an owner's box is also disabled so it
            // stays checked; status must not be null, because Equals is called on it.
            if (status.Equals("1"))
            {
                chk.Checked = true;
                if (role != null && role.Equals("owner"))
                {
                    chk.Enabled = false;
                }
            }

            labelName = new Label();
            labelName.Name = "label_" + userId;
            labelName.Text = userName;
            labelName.Padding = new Padding(0, 3, 0, 0);
            labelName.AutoEllipsis = true;
            // With AutoSize off and Dock set to Fill, the label fills namePanel and cuts long
            // names with an ellipsis.
            labelName.AutoSize = false;
            labelName.Dock = DockStyle.Fill;
            labelName.BackColor = Color.Transparent;
            labelName.Cursor = Cursors.Hand;

            namePanel = new Panel();
            namePanel.Height = labelName.Height;
            namePanel.Location = new Point(0, 2);
            namePanel.Controls.Add(labelName);
            namePanel.Name = "panel_" + userId;
            namePanel.Cursor = Cursors.Hand;

            labelGroup = new Label();
            labelGroup.Name = "group_" + userId;
            labelGroup.Text = group;
            labelGroup.Margin = new Padding(0, 3, 0, 0);
            labelGroup.AutoEllipsis = true;
            labelGroup.AutoSize = true;

            labelLoginName = new Label();
            labelLoginName.Name = "login_" + userId;
            labelLoginName.Text = loginName;
            labelLoginName.AutoEllipsis = true;
            labelLoginName.AutoSize = true;
            labelLoginName.ForeColor = Color.Gray;
            labelLoginName.Margin = new Padding(0, 4, 0, 0);
        }

        public string getUserId()
        {
            return _userId;
        }

        public void setCheck(bool b)
        {
            chk.Checked = b;
        }

        /// <summary>
        /// Reads the live checkbox, so the result follows user clicks rather than the status given
        /// to the constructor.
        /// </summary>
        public bool getCheck()
        {
            return chk.Checked;
        }

        public bool isOwner()
        {
            if (_role != null && _role.Equals("owner"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A null type counts as a user; any value other than "user" does not.
        /// </summary>
        public bool isUser()
        {
            return (_type == null || _type.Equals("user"));
        }

        public string getParentId()
        {
            return _parentId;
        }

        public bool hasChildren()
        {
            return _hasChildren;
        }

        public string getEmail()
        {
            return _email;
        }

        public string getLoginName()
        {
            return _loginName;
        }

        public string getUserName()
        {
            return _userName;
        }

        public string getGroupTag()
        {
            return _groupTag;
        }

        /// <summary>
        /// Rebuilds through the constructor, so the copy's check state comes from the stored
        /// status, not from the current chk.Checked.
        /// </summary>
        public UserData clone()
        {
            var o = new UserData(_userName, _userId, _loginName, _role, _group, _status, _type, _parentId,
                _hasChildren, _email, _groupTag);
            return o;
        }
    }
}
