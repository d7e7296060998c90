/*
 * Protocol-buffer response carrying a required result code, an optional UserItem and a repeated
 * list of GroupItem entries, with its own two-value ResultCode enum.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"GetPersonalInfoRsp")]
    public class GetPersonalInfoRsp : IExtensible
    {

        /// <summary>
        /// Required, so it is written even when it holds SUCCESS, the zero default a new instance
        /// starts with.
        /// </summary>
        private GetPersonalInfoRsp.ResultCode _resultCode;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GetPersonalInfoRsp.ResultCode resultCode
        {
            get { return _resultCode; }
            set { _resultCode = value; }
        }

        /// <summary>
        /// Null by default; while it is null, nothing is written for field 2.
        /// </summary>
        private UserItem _userInfo = default(UserItem);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"userInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public UserItem userInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        /// <summary>
        /// Read-only and never null. Decoded groups are added to this existing list, and an empty
        /// list writes no entries.
        /// </summary>
        private readonly List<GroupItem> _groups = new List<GroupItem>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name = @"groups", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<GroupItem> groups
        {
            get { return _groups; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Nested inside each message, so every response type has its own ResultCode even where the
        /// values match.
        /// </summary>
        [global::ProtoBuf.ProtoContractAttribute(Name = @"ResultCode")]
        public enum ResultCode
        {

            [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS")]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"FAIL")]
            FAIL = 1
        }
    }

}
