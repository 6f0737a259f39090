using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// The user picker. Declared so that the program builds; it throws until it is written.
    /// </summary>
    public partial class AddUserDialog : Form
    {
        public AddUserDialog(Form1 parent)
        {
            throw new NotImplementedException();
        }

        internal IDictionary<string, GroupInfo> getGroupMap()
        {
            throw new NotImplementedException();
        }

        internal List<UserData> getAllGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<string> getGroupTagList()
        {
            throw new NotImplementedException();
        }

        public void setTargetGroup(string groupId)
        {
            throw new NotImplementedException();
        }

        public void setTargetAttribute(string groupTag)
        {
            throw new NotImplementedException();
        }
    }
}
