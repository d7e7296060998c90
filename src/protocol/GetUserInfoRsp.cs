/*
 * Response with a required result code and a repeated list of UserItem entries. Its ResultCode
 * adds USER_NOT_EXIST (2) to SUCCESS and FAIL.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"GetUserInfoRsp")]
    public class GetUserInfoRsp : IExtensible
    {

        /// <summary>
        /// Defaults to SUCCESS (0) and is always written because it is required.
        /// </summary>
        private GetUserInfoRsp.ResultCode _resultCode;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GetUserInfoRsp.ResultCode resultCode
        {
            get { return _resultCode; }
            set { _resultCode = value; }
        }

        /// <summary>
        /// Decoded entries are appended to this existing list; there is no setter to replace it.
        /// </summary>
        private readonly List<UserItem> _userItem = new List<UserItem>();
        [global::ProtoBuf.ProtoMemberAttribute(2, Name = @"userItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UserItem> userItem
        {
            get { return _userItem; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoContractAttribute(Name = @"ResultCode")]
        public enum ResultCode
        {

            [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS")]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"FAIL")]
            FAIL = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"USER_NOT_EXIST")]
            USER_NOT_EXIST = 2
        }
    }

}
