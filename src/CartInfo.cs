/*
 * CartInfo holds a cart's settings, mostly as strings plus lists of document ids, users, drives
 * and file sets, and maps them to and from JSON keys of the same names through Newtonsoft
 * attributes. GetParamMap and GetParamMapShort turn the object into string-keyed parameter maps;
 * both send driveInfoList through DriveInfo.makeMapList. GetParamMapShort also flattens each user
 * into a seven-field map and, for saveType "4" or "5", overwrites pageDate on the object itself
 * before adding it. Clone builds a new instance with the ids cleared and copies each list into a
 * new list that holds the same elements.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DrareLio
{
    /// <summary>
    /// カートの情報を取得する
    /// </summary>
    [JsonObject("cart")]
    public class CartInfo
    {
        #region プロパティ

        [JsonProperty("cartId")]
        public string cartId
        {
            get;
            set;
        }

        [JsonProperty("convertId")]
        public string convertId
        {
            get;
            set;
        }

        [JsonProperty("openDate")]
        public string openDate
        {
            get;
            set;
        }

        /// <summary>
        /// Neither parameter map includes openDateParam; only Clone carries it over.
        /// </summary>
        [JsonProperty("openDateParam")]
        public string openDateParam
        {
            get;
            set;
        }

        [JsonProperty("pageDate")]
        public string pageDate
        {
            // GetParamMapShort can overwrite this with "-1", and the change stays on the object,
            // so later GetParamMap or Clone calls see "-1".
            get;
            set;
        }

        [JsonProperty("customName")]
        public string customName
        {
            get;
            set;
        }

        [JsonProperty("title")]
        public string title
        {
            get;
            set;
        }

        [JsonProperty("permitGuest")]
        public string permitGuest
        {
            get;
            set;
        }

        [JsonProperty("roomType")]
        public string roomType
        {
            get;
            set;
        }

        [JsonProperty("secureRoomPassword")]
        public string secureRoomPassword
        {
            get;
            set;
        }

        [JsonProperty("notePassword")]
        public string notePassword
        {
            get;
            set;
        }

        [JsonProperty("saveCustom")]
        public string saveCustom
        {
            get;
            set;
        }

        /// <summary>
        /// Compared as a string: "4" or "5" makes GetParamMapShort force pageDate to "-1".
        /// </summary>
        [JsonProperty("saveType")]
        public string saveType
        {
            get;
            set;
        }

        [JsonProperty("documentId")]
        public string documentId
        {
            get;
            set;
        }

        [JsonProperty("documentIdList")]
        public List<string> documentIdList
        {
            get;
            set;
        }

        [JsonProperty("roomId")]
        public string roomId
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as null. GetParamMap passes the UserInfo objects as they are, while
        /// GetParamMapShort converts each one to a dictionary.
        /// </summary>
        [JsonProperty("userList")]
        public List<UserInfo> userList
        {
            get;
            set;
        }

        /// <summary>
        /// The only list the constructor creates. Both maps pass it through DriveInfo.makeMapList
        /// rather than adding the list itself.
        /// </summary>
        [JsonProperty("driveInfoList")]
        public List<DriveInfo> driveInfoList
        {
            get;
            set;
        }

        [JsonProperty("fileSetList")]
        public List<FileSetInfo> fileSetList
        {
            get;
            set;
        }

        [JsonProperty("coordinateMode")]
        public string coordinateMode
        {
            get;
            set;
        }

        [JsonProperty("presenterAutoRecStr")]
        public string presenterAutoRecStr
        {
            get;
            set;
        }

        [JsonProperty("useVoiceRecorder")]
        public string useVoiceRecorder
        {
            get;
            set;
        }

        [JsonProperty("useSendCommand")]
        public string useSendCommand
        {
            get;
            set;
        }

        [JsonProperty("expireDate")]
        public string expireDate
        {
            get;
            set;
        }

        /// <summary>
        /// Like openDateParam, this is copied by Clone but left out of both parameter maps.
        /// </summary>
        [JsonProperty("expireDateParam")]
        public string expireDateParam
        {
            get;
            set;
        }

        #endregion
        #region コンストラクタ

        /// <summary>
        /// documentIdList, userList and fileSetList start as null, while driveInfoList starts empty
        /// and coordinateMode starts at "0".
        /// </summary>
        public CartInfo()
        {
            driveInfoList = new List<DriveInfo>();
            coordinateMode = "0";
        }

        #endregion
        #region パブリックメソッド

        /// <summary>
        /// パラメータ用マップを取得する
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> GetParamMap()
        {
            // Dictionary.Add throws on a duplicate key, so each key may be added only once.
            IDictionary<string, object> map = new Dictionary<string, object>();

            map.Add("cartId", this.cartId);
            map.Add("convertId", this.convertId);
            map.Add("openDate", this.openDate);
            map.Add("customName", this.customName);
            map.Add("title", this.title);
            map.Add("permitGuest", this.permitGuest);
            map.Add("roomType", this.roomType);
            map.Add("secureRoomPassword", this.secureRoomPassword);
            map.Add("notePassword", this.notePassword);
            map.Add("saveCustom", this.saveCustom);
            map.Add("saveType", this.saveType);
            map.Add("documentId", this.documentId);
            // The map holds the same list reference, so later changes to the list show up in the
            // map.
            map.Add("documentIdList", this.documentIdList);
            map.Add("roomId", this.roomId);
            map.Add("userList", this.userList);
            // Unlike the other lists, this entry is a converted form built by
            // DriveInfo.makeMapList, not the list itself.
            map.Add("driveInfoList", DriveInfo.makeMapList(this.driveInfoList));
            map.Add("fileSetList", this.fileSetList);
            map.Add("coordinateMode", this.coordinateMode);
            map.Add("presenterAutoRecStr", this.presenterAutoRecStr);
            map.Add("useVoiceRecorder", this.useVoiceRecorder);
            map.Add("useSendCommand", this.useSendCommand);
            map.Add("expireDate", this.expireDate);
            // pageDate is added last here and is not touched by the saveType rule that
            // GetParamMapShort applies.
            map.Add("pageDate", this.pageDate);

            return map;
        }

        /// <summary>
        /// パラメータ用マップを取得する（簡易版：クラウド用）
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> GetParamMapShort()
        {
            IDictionary<string, object> map = new Dictionary<string, object>();

            map.Add("cartId", this.cartId);
            map.Add("convertId", this.convertId);
            map.Add("openDate", this.openDate);
            map.Add("customName", this.customName);
            map.Add("title", this.title);
            map.Add("permitGuest", this.permitGuest);
            map.Add("roomType", this.roomType);
            map.Add("secureRoomPassword", this.secureRoomPassword);
            map.Add("notePassword", this.notePassword);
            map.Add("saveCustom", this.saveCustom);
            map.Add("saveType", this.saveType);
            map.Add("documentId", this.documentId);
            map.Add("documentIdList", this.documentIdList);
            map.Add("roomId", this.roomId);

            // When userList is null, the "userList" key is left out entirely, whereas GetParamMap
            // adds the key with a null value.
            if (this.userList != null)
            {
                IList<IDictionary<string, object>> mapL = new List<IDictionary<string, object>>();

                // A null element in userList would throw a NullReferenceException when its fields
                // are read.
                foreach (UserInfo userInfo in this.userList)
                {
                    // Each user becomes a fresh dictionary with seven keys, from userId to
                    // userType, and no other UserInfo members are sent.
                    IDictionary<string, object> userMap = new Dictionary<string, object>();

                    userMap.Add("userId", userInfo.userId);
                    userMap.Add("userName", userInfo.userName);
                    userMap.Add("role", userInfo.role);
                    userMap.Add("groupId", userInfo.groupId);
                    userMap.Add("driveId", userInfo.driveId);
                    userMap.Add("teamId", userInfo.teamId);
                    userMap.Add("userType", userInfo.userType);

                    mapL.Add(userMap);
                }

                map.Add("userList", mapL);
            }

            // 「発表＋添付」、「発表＋添付＋録音」の場合は、pageDateを"-1" (使用しない)に設定する
            if (saveType != null && (saveType.Equals("4") ||
                saveType.Equals("5")))
            {
                // 保存形態が[発表+添付]、または[発表＋添付＋録音]の場合
                this.pageDate = "-1";
            }

            // pageDate is added after the saveType check so the map picks up the "-1". For
            // example, with saveType "5" and pageDate "2", both the map entry and this.pageDate
            // become "-1".
            map.Add("driveInfoList", DriveInfo.makeMapList(this.driveInfoList));
            map.Add("fileSetList", this.fileSetList);
            map.Add("coordinateMode", this.coordinateMode);
            map.Add("presenterAutoRecStr", this.presenterAutoRecStr);
            map.Add("useVoiceRecorder", this.useVoiceRecorder);
            map.Add("useSendCommand", this.useSendCommand);
            map.Add("expireDate", this.expireDate);
            map.Add("pageDate", this.pageDate);

            return map;
        }
        /// <summary>
        /// カートをコピーして作成する
        /// </summary>
        /// <returns></returns>
        public CartInfo Clone()
        {
            // Same as Clone(true), so the file sets are copied too.
            return Clone(true);
        }

        /// <summary>
        /// カートをコピーして作成する
        /// </summary>
        /// <returns></returns>
        public CartInfo Clone(Boolean copyFileList)
        {
            // The new instance's constructor defaults (an empty driveInfoList and coordinateMode
            // "0") are overwritten below when the source has values.
            CartInfo c = new CartInfo();
            // The copy never carries the source's cartId or convertId.
            c.cartId = null;
            c.convertId = null;
            c.customName = this.customName;
            c.coordinateMode = this.coordinateMode;
            // Shallow copy: a new list holding the same strings, so adding to one list does not
            // change the other.
            if (this.documentIdList != null)
            {
                c.documentIdList = new List<string>();
                c.documentIdList.AddRange(this.documentIdList); ;
            }
            // If the source's driveInfoList is null, the clone keeps the empty list from its
            // constructor instead of null.
            if (this.driveInfoList != null)
            {
                c.driveInfoList = new List<DriveInfo>();
                c.driveInfoList.AddRange(this.driveInfoList);
            }
            // With copyFileList false, the clone's fileSetList stays null whatever the source
            // holds.
            if (copyFileList)
            {
                if (this.fileSetList != null)
                {
                    c.fileSetList = new List<FileSetInfo>();
                    c.fileSetList.AddRange(this.fileSetList);
                }
            }
            c.notePassword = this.notePassword;
            c.openDate = this.openDate;
            c.openDateParam = this.openDateParam;
            c.pageDate = this.pageDate;
            c.permitGuest = this.permitGuest;
            c.roomType = this.roomType;
            c.saveCustom = this.saveCustom;
            c.saveType = this.saveType;
            c.secureRoomPassword = this.secureRoomPassword;
            c.presenterAutoRecStr = this.presenterAutoRecStr;
            c.useVoiceRecorder = this.useVoiceRecorder;
            c.expireDate = this.expireDate;
            c.expireDateParam = this.expireDateParam;
            c.pageDate = this.pageDate;
            c.title = this.title;
            // The UserInfo objects are shared with the source, so editing a user through either
            // cart changes both.
            if (this.userList != null)
            {
                c.userList = new List<UserInfo>();
                c.userList.AddRange(this.userList);
            }

            return c;
        }

        #endregion
    }
}
