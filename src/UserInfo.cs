/*
 * Maps an account, group or team entry from JSON, with userType deciding which kind it is. getId
 * picks the id field that matches that kind, and getScore ranks the kinds. isOwner can also mark
 * the entry as owner.
 */
using Newtonsoft.Json;

namespace DrareLio
{
    [JsonObject("account")]
    public class UserInfo
    {
        [JsonProperty("role")]
        public string role { get; set; }
        [JsonProperty("driveId")]
        public string driveId { get; set; }
        [JsonProperty("driveUserType")]
        public string driveUserType { get; set; }
        [JsonProperty("teamId")]
        public string teamId { get; set; }
        [JsonProperty("userType")]
        public string userType { get; set; }
        [JsonProperty("userName")]
        public string userName { get; set; }
        [JsonProperty("groupStr")]
        public string groupStr { get; set; }
        [JsonProperty("groupId")]
        public string groupId { get; set; }
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("loginName")]
        public string loginName { get; set; }
        [JsonProperty("email")]
        public string email { get; set; }
        [JsonProperty("groupTag")]
        public string groupTag { get; set; }

        /// <summary>
        /// Although it has no JsonProperty attribute, Newtonsoft still maps this public property
        /// under its own name, hasChildren.
        /// </summary>
        public bool hasChildren { get; set; }

        public UserInfo()
        {
        }

        /// <summary>
        /// Assigns fields one by one to a new instance, so later property changes on either object
        /// do not reach the other.
        /// </summary>
        public UserInfo clone()
        {
            var o = new UserInfo();
            o.role = role;
            o.driveId = driveId;
            o.driveUserType = driveUserType;
            o.teamId = teamId;
            o.userType = userType;
            o.userName = userName;
            o.loginName = loginName;
            o.groupStr = groupStr;
            o.groupId = groupId;
            o.userId = userId;
            o.hasChildren = hasChildren;
            return o;
        }

        public bool isGroup()
        {
            return (userType != null && userType.Equals("group"));
        }

        public bool isTeam()
        {
            return (userType != null && userType.Equals("team"));
        }

        /// <summary>
        /// When the given account has the same userId, this sets role to "owner" before returning
        /// true; otherwise the stored role decides.
        /// </summary>
        public bool isOwner(AccountInfo account)
        {
            if (account != null && account.userId.Equals(userId))
            {
                role = "owner";
                return true;
            }

            return (role != null && role.Equals("owner"));
        }

        /// <summary>
        /// For example, userType "group" returns groupId and "team" returns teamId, while null,
        /// "user" or any other type returns userId.
        /// </summary>
        public string getId()
        {
            return (isGroup() ? groupId : (isTeam() ? teamId : userId));
        }

        public bool getHasChildren()
        {
            return this.hasChildren;
        }

        public void setHasChildren(bool v)
        {
            hasChildren = v;
        }

        /// <summary>
        /// Users and entries with no type score 3, teams 2, groups 1, and any other type 0.
        /// </summary>
        public int getScore()
        {
            if (this.userType == null)
            {
                return 3;
            }
            else if (this.userType.Equals("user"))
            {
                return 3;
            }
            else if (this.userType.Equals("team"))
            {
                return 2;
            }
            else if (this.userType.Equals("group"))
            {
                return 1;
            }

            return 0;
        }
    }
}
