using ProtoBuf;

namespace protocol
{
    // Element type of a reply nothing reads: no fields.
    [ProtoContract(Name = @"QuestionItem")]
    public class QuestionItem : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
