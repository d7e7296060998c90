/*
 * Logout request with no fields; only unknown fields kept in its extension object would reach the
 * wire.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LogoutReq")]
    public class LogoutReq : global::ProtoBuf.IExtensible
    {

        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
