using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// The table that the user, group and group tag lists lay their rows in.
    /// </summary>
    public class UserListTable : TableLayoutPanel
    {
    }
}
