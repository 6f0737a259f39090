/*
 * Holds one account's login result, which Newtonsoft.Json fills from an "account" JSON object
 * using the JsonProperty names. It also keeps session values outside the JSON, set and read
 * through methods: cookies, a password and a secure token. Query methods answer license, version
 * and drive-folder questions from the deserialized fields. driveList starts as an empty list, but
 * JSON can replace it with null, so the drive checks test for null first.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;

namespace DrareLio
{
    [JsonObject("account")]
    public class AccountInfo
    {
        [JsonProperty("result")]
        public bool result { get; set; }

        [JsonProperty("errorCode")]
        public string errorCode { get; set; }

        [JsonProperty("accountId")]
        public string accountId { get; set; }

        [JsonProperty("userId")]
        public string userId { get; set; }

        [JsonProperty("userName")]
        public string userName { get; set; }

        [JsonProperty("accessToken")]
        public string accessToken { get; set; }

        [JsonProperty("refreshToken")]
        public string refreshToken { get; set; }

        [JsonProperty("localDeviceId")]
        public string localDeviceId { get; set; }

        [JsonProperty("driveList")]
        public List<DriveInfo> driveList { get; set; }

        /// <summary>
        /// The private setter with JsonProperty lets the JSON reader fill this while other code can
        /// only read it.
        /// </summary>
        [JsonProperty("driveListJson")]
        public string driveListJson { get; private set; }

        /// <summary>
        /// Filled only by deserialization, for the same reason as driveListJson.
        /// </summary>
        [JsonProperty("teamList")]
        public List<Dictionary<string, object>> teamList { get; private set; }

        [JsonProperty("cartInfo")]
        public CartInfo cartInfo { get; set; }

        [JsonProperty("classRoom")]
        public bool classRoom { get; set; }

        [JsonProperty("enableSA")]
        public bool enableSA { get; set; }

        [JsonProperty("enableGEMBA")]
        public bool enableGEMBA { get; set; }

        [JsonProperty("enableYACHO")]
        public bool enableYACHO { get; set; }

        [JsonProperty("enableDENTAL")]
        public bool enableDENTAL { get; set; }

        [JsonProperty("enableGEMBA_MEETING_OPTION")]
        public bool enableGEMBA_MEETING { get; set; }

        [JsonProperty("enableYACHO_MEETING_OPTION")]
        public bool enableYACHO_MEETING { get; set; }

        [JsonProperty("enableVoice")]
        public bool enableVoice { get; set; }

        [JsonProperty("enableNewSettings")]
        public bool enableNewSettings { get; set; }

        [JsonProperty("isTeacher")]
        public bool isTeacher { get; set; }

        [JsonProperty("allTeamId")]
        public string allTeamId { get; set; }

        [JsonProperty("companyVersion")]
        public int companyVersion { get; set; }

        [JsonProperty("coLoginId")]
        public string coLoginId { get; set; }

        [JsonProperty("loginName")]
        public string loginName { get; set; }

        [JsonProperty("defaultPdfFile")]
        public string defaultPdfFile { get; set; }

        [JsonProperty("suffixList")]
        public string[] suffixList { get; set; }

        [JsonProperty("licenseInfo")]
        public List<IDictionary<string, object>> licenseInfo { get; set; }

        [JsonProperty("isPassExpired")]
        public bool isPassExpired { get; set; }

        [JsonProperty("forcePasswordChange")]
        public bool forcePasswordChange { get; set; }

        [JsonProperty("BRASAROAppForcePasswordExpire")]
        public bool BRASAROAppForcePasswordExpire { get; set; }

        [JsonProperty("lastLoginDate")]
        public string lastLoginDate { get; set; }

        [JsonProperty("lastLoginStatus")]
        public string lastLoginStatus { get; set; }

        [JsonProperty("canChangePass")]
        public bool canChangePass { get; set; }

        [JsonProperty("hasCloudNoUse")]
        public bool hasCloudNoUse { get; set; }

        [JsonProperty("reLoginPeriod")]
        public int reLoginPeriod { get; set; }

        [JsonProperty("isLimitUser")]
        public bool isLimitUser { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft maps it by its own name "securetoken".
        /// </summary>
        public string securetoken { get; set; }


        /// <summary>
        /// Protected members without JsonProperty are not read or written by Newtonsoft, so cookies
        /// and pwd exist only in memory.
        /// </summary>
        protected IEnumerable<Cookie> cookies { get; set; }

        protected string pwd { get; set; }

        public AccountInfo()
        {
            driveList = new List<DriveInfo>();
        }

        // 上書き
        public void copyAccount(AccountInfo another)
        {
            // Only the cookies are taken from another; every other field of this instance keeps
            // its value.
            this.cookies = another.cookies;
        }
        
        public void clearCart()
        {
            // Later readers of cartInfo must handle null after this call.
            cartInfo = null;
        }

        public IEnumerable<Cookie> getCookies()
        {
            return cookies;
        }

        public void setCookies(IEnumerable<Cookie> cookies)
        {
            this.cookies = cookies;
        }

        internal void savePwd(string password)
        {
            this.pwd = password;
        }

        public string getPwd()
        {
            return pwd;
        }

        /// <summary>
        /// Returns true if any dictionary in licenseInfo has target as a key, whatever its value.
        /// For example, with entries {"A":1} and {"B":0}, target "B" gives true and "C" gives
        /// false. A null list gives false.
        /// </summary>
        public bool hasLicense(string target)
        {
            if (licenseInfo == null)
            {
                return false;
            }
            foreach (Dictionary<string, object> item in licenseInfo)
            {
                if (!item.ContainsKey(target))
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        public bool isV7()
        {
            // The threshold is inclusive: 7 gives true, 6 gives false. A JSON object with no
            // companyVersion leaves it at 0, which gives false.
            return this.companyVersion >= 7;
        }

        public string getSecureToken()
        {
            return securetoken;
        }

        public void setSecureToken(string token)
        {
            securetoken = token;
        }

        public bool hasV7ShareFolder()
        {
            if (driveList != null)
            {
                foreach (DriveInfo item in driveList)
                {
                    // The literals sit on the left of Equals, so a drive with null fields gives
                    // false instead of throwing. The first drive that matches ends the search.
                    if ("1".Equals(item.resourceType) && "4".Equals(item.treeTeemPart))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool hasTeamFolder()
        {
            if (driveList != null)
            {
                foreach (DriveInfo item in driveList)
                {
                    // This is the same search as hasV7ShareFolder, but both fields must equal "0".
                    if ("0".Equals(item.resourceType) && "0".Equals(item.treeTeemPart))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
