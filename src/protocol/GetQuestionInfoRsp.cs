/*
 * Response message with a required result code and a repeated list of QuestionItem entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"GetQuestionInfoRsp")]
    public class GetQuestionInfoRsp : IExtensible
    {

        /// <summary>
        /// Required field 1, encoded as a varint. A new instance reads SUCCESS (0) until it is set,
        /// so FAIL must be set explicitly.
        /// </summary>
        private GetQuestionInfoRsp.ResultCode _resultCode;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GetQuestionInfoRsp.ResultCode resultCode
        {
            get { return _resultCode; }
            set { _resultCode = value; }
        }

        /// <summary>
        /// Getter-only list that is filled in place when reading; each QuestionItem becomes one
        /// repeated field-2 entry.
        /// </summary>
        private readonly List<QuestionItem> _questionInfo = new List<QuestionItem>();
        [global::ProtoBuf.ProtoMemberAttribute(2, Name = @"questionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<QuestionItem> questionInfo
        {
            get { return _questionInfo; }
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
