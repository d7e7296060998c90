/*
 * Login request with two required strings, userId as field 1 and sessionId as field 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginReq")]
    public class LoginReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Both fields start null. Because they are required, protobuf-net writes them even when
        /// they hold an empty string.
        /// </summary>
        private string _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string userId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private string _sessionId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"sessionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string sessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
