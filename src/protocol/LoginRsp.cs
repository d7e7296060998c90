/*
 * Login response holding only a required result code, SUCCESS (0) or FAIL (1).
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"LoginRsp")]
    public class LoginRsp : IExtensible
    {

        /// <summary>
        /// A new instance reads SUCCESS because 0 is the enum default, and the field is written
        /// even then because it is required.
        /// </summary>
        private LoginRsp.ResultCode _resultCode;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public LoginRsp.ResultCode resultCode
        {
            get { return _resultCode; }
            set { _resultCode = value; }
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
            FAIL = 1
        }
    }

}
