/*
 * Request message with no fields of its own. Its body on the wire is empty apart from any unknown
 * fields kept in the extension object.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetQuestionInfoReq")]
    public class GetQuestionInfoReq : global::ProtoBuf.IExtensible
    {

        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
