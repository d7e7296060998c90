/*
 * Logout response with one required result code field that uses its own SUCCESS/FAIL enum.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"LogoutRsp")]
    public class LogoutRsp : IExtensible
    {

        /// <summary>
        /// Starts as SUCCESS (0); as a required field, it is written whatever its value.
        /// </summary>
        private LogoutRsp.ResultCode _resultCode;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public LogoutRsp.ResultCode resultCode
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
